// Stands in for the disk and image engine (physical disks, DD/E01/AFF images, RAID rebuild,
// lost-partition scan, imaging, memory capture): no disk is visible here and no image is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DORREVEX.DF.Domain
{
    public partial class Case
    {
        private const string NoEngineMessage = "The forensic engine is not available here.";

        /// <summary>Ends a job whose engine is not here: nothing is found; isSuccess is what lets the caller's screen end.</summary>
        private static void EndWithoutEngine(IAsynNotify asyn, bool isSuccess = false)
        {
            Task.Run(() =>
            {
                asyn.Advance(100, NoEngineMessage);
                asyn.Completed(isSuccess, NoEngineMessage);
            });
        }

        /// <summary>The evidence node of an image file (same ID as its device).</summary>
        private static FileX MirrorNode(Mirror mirror)
        {
            return new FileX { ID = mirror.ID, Name = mirror.Name, FullPath = mirror.Path, Path = mirror.Path, Type = FileItemType.Device, NodeType = DFTreeNodeType.Folder, Size = (long)mirror.Size };
        }

        /// <summary>The physical disks of this machine: none can be seen without the engine.</summary>
        public List<Disk> GetAllDevice()
        {
            return new List<Disk>();
        }

        public List<Disk> GetMirrorableDevices()
        {
            return new List<Disk>();
        }

        public void AddPhysicalDevicesDevices(List<Disk> disks, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        /// <summary>Adds each image file as a Mirror device of its real size; its partitions cannot be read here.</summary>
        public void AddMirrorDevices(IEnumerable<FileX> files, IAsynNotify asyn, Action<Partition, PhysicalDeviceType, string> bitLockerCallback)
        {
            var items = files.ToList();
            var context = SynchronizationContext.Current;
            Task.Run(() =>
            {
                try
                {
                    for (int i = 0; i < items.Count && !asyn.IsStop; i++)
                    {
                        var file = items[i];
                        asyn.Advance(i * 100.0 / items.Count, file.FullPath);
                        var mirror = new Mirror
                        {
                            ID = Guid.NewGuid().ToString(),
                            Name = file.Name,
                            Alias = file.Alias,
                            Discription = file.FullPath,
                            DeviceType = System.IO.Path.GetExtension(file.FullPath).TrimStart('.').ToUpperInvariant(),
                            FileItemType = FileItemType.Device,
                            Path = file.FullPath,
                            Size = (ulong)new FileInfo(file.FullPath).Length,
                            Partitions = new List<Partition>()
                        };
                        Devices.Add(mirror);
                        var node = MirrorNode(mirror);
                        node.DisplayName = file.DisplayName;
                        Post(context, () => FileSystemTree.Nodes.Add(node));
                        WriteLog("Add image " + file.FullPath);
                    }
                    if (IsAutoSave && CasePath != null)
                    {
                        Save();
                    }
                    asyn.Completed(!asyn.IsStop, null);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("Case.AddMirrorDevices", ex);
                    asyn.Completed(false, ex.Message);
                }
            });
        }

        public void AddRaidDevices(RaidPacking packing, bool isAutoAnalyze, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void GetLostPartitions(List<FindLostPartitionPara> paras, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        /// <summary>No image was begun by the stand-in, so none can be continued.</summary>
        public bool IsContinueMirror(DDMirrorParas para)
        {
            return false;
        }

        public void DDMirror(DDMirrorParas para, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void DoMemoryMirror(string mirrorPath, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }
    }
}
