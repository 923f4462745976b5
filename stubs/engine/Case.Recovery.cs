// Stands in for the carving engine's signature library and its saving of carved files: the signature
// types offered are the file kinds whose signatures are known here; a carved item can be saved only
// when its RecoveryPath names a file on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DORREVEX.DF.Domain
{
    public partial class Case
    {
        /// <summary>The signature types to carve, one node per known file kind under its class.</summary>
        public List<DFTreeNode> GetRawScanTypes()
        {
            return FileSignature.Kinds.Select(k => string.Join("/", k)).Distinct().GroupBy(k => FileSignature.Category(k.Split('/')[0])).Select(g =>
            {
                var node = new DFTreeNode { NodeText = g.Key, NodeType = DFTreeNodeType.Folder };
                node.Nodes.AddRange(g.Select(k => new DFTreeNode { NodeText = k, NodeType = DFTreeNodeType.Leaf }));
                return node;
            }).ToList();
        }

        /// <summary>Copies the carved items whose data is at hand into targetPath; with none, ends without the engine.</summary>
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
