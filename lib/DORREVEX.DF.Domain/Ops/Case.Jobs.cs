using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// How the case's operations run: on a worker, through the caller's IAsynNotify.
    /// </summary>
    public partial class Case
    {
        /// <summary>
        /// Runs work on a worker; it gets the caller's context to hand results to the screen. Ends through asyn.
        /// </summary>
        private void RunJob(IAsynNotify asyn, string log, Action<SynchronizationContext> work)
        {
            var context = SynchronizationContext.Current;
            WriteLog(log);
            Task.Run(() =>
            {
                try
                {
                    work(context);
                    asyn.Advance(100, null);
                    asyn.Completed(!asyn.IsStop, null);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(log, ex);
                    asyn.Completed(false, ex.Message);
                }
            });
        }

        /// <summary>
        /// The items one by one, reporting progress, until asyn is asked to stop.
        /// </summary>
        private static IEnumerable<T> Progress<T>(IList<T> items, IAsynNotify asyn, Func<T, string> text)
        {
            for (int i = 0; i < items.Count && !asyn.IsStop; i++)
            {
                asyn.Advance(i * 100.0 / items.Count, text(items[i]));
                yield return items[i];
            }
        }

        /// <summary>
        /// Puts the results in place of the old ones, on the caller's context.
        /// </summary>
        private static void Publish(SynchronizationContext context, NodeCollection target, IEnumerable<DFTreeNode> results)
        {
            Post(context, () =>
            {
                target.Clear();
                target.AddRange(results);
            });
        }

        /// <summary>
        /// Logs a change of the case's own data and saves it when the case saves by itself.
        /// </summary>
        private void Changed(string log)
        {
            WriteLog(log);
            AutoSave();
        }

        private void AutoSave()
        {
            if (IsAutoSave && CasePath != null)
            {
                Save();
            }
        }

        /// <summary>
        /// A result group (a new ID) holding the items.
        /// </summary>
        private static T Group<T>(T node, IEnumerable<DFTreeNode> items) where T : DFTreeNode
        {
            node.ID = Guid.NewGuid().ToString();
            node.Nodes.AddRange(items);
            return node;
        }

        /// <summary>
        /// A result node (FileEntity, FileExtensionModifiedInfo...) that shows a file of the evidence.
        /// </summary>
        private static T Proxy<T>(FileX file) where T : FileX, new()
        {
            return new T
            {
                ID = Guid.NewGuid().ToString(),
                Name = file.Name,
                FullPath = file.FullPath,
                Path = file.Path,
                Type = file.Type,
                Size = file.Size,
                Attributes = file.Attributes,
                CreationDate = file.CreationDate,
                LastWriteDate = file.LastWriteDate,
                LastAccessDate = file.LastAccessDate,
                NodeType = DFTreeNodeType.Leaf
            };
        }

        private static FileEntity Entity(FileX file)
        {
            var entity = Proxy<FileEntity>(file);
            entity.ProxyFileX = file;
            return entity;
        }
    }
}
