// Stands in for the analysis engines (encryption, secrets, Thumbs.db, MFT, registry, carving, sectors, images, video): each job fails, finding nothing.
using System;
using System.Collections.Generic;

namespace DORREVEX.DF.Domain
{
    public partial class Case
    {
        public void EncryptFileAnalysis(FileAnalysis args)
        {
            EndWithoutEngine(args.Asyn);
        }

        public void SecretCommonSearch(bool isAll, FileX root, IEnumerable<SecretTypes> types, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        /// <summary>
        /// The result node (empty) that the caller adds to ThumbsAnalyzeResultTree.
        /// </summary>
        public DFTreeNode ThumbFileAnalysis(bool isAll, FileX root, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
            return new DFTreeNode { NodeText = "Thumbs.db", NodeType = DFTreeNodeType.Folder };
        }

        public void DoMftFile(string path, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void MFTExport(string reportPath, List<MftFile> files, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void RegeditAnalyze(Partition partition, IAsynNotify asyn, bool isFull)
        {
            EndWithoutEngine(asyn);
        }

        public void RunRawScanTree(Case @case, IEnumerable<Device> devices, List<DFTreeNode> types, bool isUnallocatedClusters, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void DeeepScan(Case @case, List<DeepScanModel> models, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void DeepDeviceSearch(DeepSearchParameter parameter)
        {
            EndWithoutEngine(parameter.Asyn);
        }

        public void ImageDeepAnalysis(ImageDeepAnalysisArgs args)
        {
            EndWithoutEngine(args.Asyn);
        }

        public void VideoTimeAnalysis(VideoTimeAnalysisArgs args)
        {
            EndWithoutEngine(args.Asyn);
        }
    }
}
