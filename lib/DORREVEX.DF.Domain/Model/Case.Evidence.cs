using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// File and folder evidence in FileSystemTree.
    /// </summary>
    public partial class Case
    {
        /// <summary>
        /// Walks the chosen files and folders into FileSystemTree, one node per item under the root.
        /// </summary>
        public void AddFileFolderDevies(IEnumerable<FileX> files, IAsynNotify asyn)
        {
            var items = files.ToList();
            RunJob(asyn, "Add evidence", context =>
            {
                foreach (var item in Progress(items, asyn, i => i.FullPath))
                {
                    var node = FileX.FromPath(item.FullPath, item.Name);
                    Post(context, () => FileSystemTree.Nodes.Add(node));
                    Evidences.Add(new FileX { ID = node.ID, Name = node.Name, FullPath = node.FullPath, Type = node.Type, Size = node.Size });
                    WriteLog("Add evidence " + item.FullPath);
                }
                Post(context, () => FileSystemTree.SetNodeCount());
                Post(context, UpdateCaseBaseInformation);
                AutoSave();
            });
        }

        /// <summary>
        /// Keeps the one CaseBaseInformation of ForensicsResultTree: its Devices are the disks and images, and the files and folders.
        /// </summary>
        private void UpdateCaseBaseInformation()
        {
            var info = ForensicsResultTree.Nodes.OfType<CaseBaseInformation>().FirstOrDefault();
            if (info == null)
            {
                info = new CaseBaseInformation { NodeText = Name };
                ForensicsResultTree.Nodes.Add(info);
            }
            info.Devices = Devices.Concat(Evidences.Select(e => new Device { ID = e.ID, Name = e.Name, Discription = e.FullPath, FileItemType = e.Type, Size = (ulong)e.Size })).ToList();
        }

        private static void Post(SynchronizationContext context, Action action)
        {
            if (context == null)
            {
                action();
            }
            else
            {
                context.Send(_ => action(), null);
            }
        }

        /// <summary>
        /// The FileX nodes of the evidence that match.
        /// </summary>
        public ICollection<FileX> FindFiles(Func<FileX, bool> predicate)
        {
            return FileSystemTree.GetSubNodes(n => n is FileX f && predicate(f), true).Cast<FileX>().ToList();
        }

        /// <summary>
        /// The evidence files: the ticked ones, or all.
        /// </summary>
        public IEnumerable<FileX> FindCheckFiles(bool onlyTheSelected)
        {
            return FindFiles(f => f.Type == FileItemType.File && (!onlyTheSelected || f.Checked == true));
        }

        /// <summary>
        /// Takes an evidence node (a child of the root) out of the case; the files stay where they are.
        /// </summary>
        public void RemoveDevices(FileX device)
        {
            FileSystemTree.Nodes.Remove(device);
            Evidences.RemoveAll(e => e.ID == device.ID);
            Devices.RemoveAll(d => d.ID == device.ID);
            UpdateCaseBaseInformation();
            Changed("Remove evidence " + device.FullPath);
        }

        /// <summary>
        /// Asks the job that reports through asyn to stop.
        /// </summary>
        public void Stop(IAsynNotify asyn)
        {
            if (asyn != null)
            {
                asyn.IsStop = true;
            }
        }

        /// <summary>
        /// The root folder of the keyword library.
        /// </summary>
        public SearchWord GetSearchWords()
        {
            return SearchWords;
        }
    }
}
