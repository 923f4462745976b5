// Stands in for the disk and image engine (disks, DD/E01/AFF images, RAID, lost partitions, imaging): sees no disk, reads no image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DORREVEX.DF.Domain
{
    public partial class Case
    {
        private const string NoEngineMessage = "The forensic engine is not available here.";

        /// <summary>
        /// Ends a job whose engine is not here as failed, having found nothing.
        /// </summary>
        private static void EndWithoutEngine(IAsynNotify asyn)
        {
            Task.Run(() =>
            {
                asyn.Advance(100, NoEngineMessage);
                asyn.Completed(false, NoEngineMessage);
            });
        }

        /// <summary>
        /// The evidence node of an image file (same ID as its device).
        /// </summary>
        private static FileX MirrorNode(Mirror mirror)
        {
            return new FileX { ID = mirror.ID, Name = mirror.Name, FullPath = mirror.Path, Path = mirror.Path, Type = FileItemType.Device, NodeType = DFTreeNodeType.Folder, Size = (long)mirror.Size };
        }

        /// <summary>
        /// The physical disks of this machine: none can be seen without the engine.
        /// </summary>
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

        /// <summary>
        /// Adds each image file as a Mirror device of its real size; its partitions cannot be read here.
        /// </summary>
        public void AddMirrorDevices(IEnumerable<FileX> files, IAsynNotify asyn, Action<Partition, PhysicalDeviceType, string> bitLockerCallback)
        {
            var items = files.ToList();
            RunJob(asyn, "Add images", context =>
            {
                foreach (var file in Progress(items, asyn, f => f.FullPath))
                {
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
                Post(context, UpdateCaseBaseInformation);
                AutoSave();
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

        /// <summary>
        /// No image was begun by the stand-in, so none can be continued.
        /// </summary>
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
