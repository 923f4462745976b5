using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DORREVEX.DF.Domain
{
    /// <summary>File and folder evidence in FileSystemTree.</summary>
    public partial class Case
    {
        /// <summary>Walks the chosen files and folders into FileSystemTree, one node per item under the root.</summary>
        public void AddFileFolderDevies(IEnumerable<FileX> files, IAsynNotify asyn)
        {
            var items = files.ToList();
            var context = SynchronizationContext.Current;
            Task.Run(() =>
            {
                try
                {
                    for (int i = 0; i < items.Count && !asyn.IsStop; i++)
                    {
                        var item = items[i];
                        asyn.Advance(i * 100.0 / items.Count, item.FullPath);
                        var node = FileX.FromPath(item.FullPath, item.Name);
                        Post(context, () => FileSystemTree.Nodes.Add(node));
                        Evidences.Add(new FileX { ID = node.ID, Name = node.Name, FullPath = node.FullPath, Type = node.Type });
                        WriteLog("Add evidence " + item.FullPath);
                    }
                    Post(context, () => FileSystemTree.SetNodeCount());
                    if (IsAutoSave && CasePath != null)
                    {
                        Save();
                    }
                    asyn.Completed(!asyn.IsStop, null);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("Case.AddFileFolderDevies", ex);
                    asyn.Completed(false, ex.Message);
                }
            });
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

        /// <summary>The FileX nodes of the evidence that match.</summary>
        public ICollection<FileX> FindFiles(Func<FileX, bool> predicate)
        {
            return FileSystemTree.GetSubNodes(n => n is FileX f && predicate(f), true).Cast<FileX>().ToList();
        }

        /// <summary>The evidence files: the ticked ones, or all.</summary>
        public IEnumerable<FileX> FindCheckFiles(bool onlyTheSelected)
        {
            return FindFiles(f => f.Type == FileItemType.File && (!onlyTheSelected || f.Checked == true));
        }

        /// <summary>Takes an evidence node (a child of the root) out of the case; the files stay where they are.</summary>
        public void RemoveDevices(FileX device)
        {
            FileSystemTree.Nodes.Remove(device);
            Evidences.RemoveAll(e => e.ID == device.ID);
            Devices.RemoveAll(d => d.ID == device.ID);
            WriteLog("Remove evidence " + device.FullPath);
            if (IsAutoSave && CasePath != null)
            {
                Save();
            }
        }

        /// <summary>Asks the job that reports through asyn to stop.</summary>
        public void Stop(IAsynNotify asyn)
        {
            if (asyn != null)
            {
                asyn.IsStop = true;
            }
        }

        /// <summary>The root folder of the keyword library.</summary>
        public SearchWord GetSearchWords()
        {
            return SearchWords;
        }
    }
}
