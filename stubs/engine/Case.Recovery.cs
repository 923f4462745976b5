// Stands in for the carving engine's signature library and saving: offers the known file kinds, saves only items already on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DORREVEX.DF.Domain
{
    public partial class Case
    {
        /// <summary>
        /// The signature types to carve, one node per known file kind under its class.
        /// </summary>
        public List<DFTreeNode> GetRawScanTypes()
        {
            return FileSignature.Kinds.Select(k => string.Join("/", k)).Distinct().GroupBy(k => FileSignature.Category(k.Split('/')[0]))
                .Select(g => Group(new DFTreeNode { NodeText = g.Key, NodeType = DFTreeNodeType.Folder }, g.Select(k => new DFTreeNode { NodeText = k, NodeType = DFTreeNodeType.Leaf }))).ToList();
        }

        /// <summary>
        /// Copies the carved items whose data is at hand into targetPath; with none, ends without the engine.
        /// </summary>
        public void RecoveryFile(string targetPath, List<FileRecoveryInfo> items, IAsynNotify asyn)
        {
            var found = items.Where(i => File.Exists(i.RecoveryPath)).ToList();
            if (found.Count == 0)
            {
                EndWithoutEngine(asyn);
                return;
            }
            RunJob(asyn, "Save carved files to " + targetPath, _ =>
            {
                foreach (var item in Progress(found, asyn, i => i.Name))
                {
                    File.Copy(item.RecoveryPath, Path.Combine(targetPath, Path.GetFileName(item.RecoveryPath)), true);
                }
            });
        }
    }
}
