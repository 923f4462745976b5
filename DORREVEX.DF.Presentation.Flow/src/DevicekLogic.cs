/*
 * Runs checks and walks over two-level device trees (a disk with its partitions), in both the
 * domain Disk model and the DeviceInfo model. One shared instance is created in the static
 * constructor and exposed through Single. The constructor is private, so callers use that property
 * rather than creating their own instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RTLObject;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public class DevicekLogic
    {
        /// <summary>
        /// 实例模式
        /// </summary>
        public static DevicekLogic Single { get; set; }

        static DevicekLogic()
        {
            Single = new DevicekLogic();
        }

        private DevicekLogic()
        {

        }

        /// <summary>
        /// Returns true as soon as a disk, or any of its partitions, has Checked equal to true,
        /// testing each disk before its partitions. Any other flag value counts as unchecked, and
        /// an empty sequence gives false.
        /// </summary>
        public bool HasChecked(IEnumerable<DORREVEX.DF.Domain.Disk> disks)
        {
            foreach (var disk in disks)
            {
                if (disk.Checked == true)
                {
                    return true;
                }

                //检查分区
                foreach (var partition in disk.Partitions)
                {
                    if (partition.Checked == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This does the same search over DeviceInfo, testing each device and then its Items.
        /// </summary>
        public bool HasChecked(IEnumerable<DeviceInfo> devices)
        {
            foreach (var device in devices)
            {
                if (device.Checked == true)
                {
                    return true;
                }

                //检查分区
                foreach (var item in device.Items)
                {
                    if (item.Checked == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 路径的第一个元素是磁盘，从第二个元素开始是磁盘对应的分区
        /// </summary>
        public void Traversal(IEnumerable<DeviceInfo> devices, Action<DeviceInfo> action)
        {


            // The action runs on each device and then on each of its Items in order, so a parent
            // is always visited before its children. Only these two levels are visited.
            foreach (var disk in devices)
            {
             
                action(disk);
                //遍历当前磁盘下的分区
                foreach (var partition in disk.Items)
                {
                    action(partition);
                }
            }
        }

        /// <summary>
        /// Each disk is visited before its partitions, and each partition is passed on as a Device.
        /// </summary>
        public void Traversal(IEnumerable<DORREVEX.DF.Domain.Disk> disks, Action<DORREVEX.DF.Domain.Device> action)
        {

            foreach (var disk in disks)
            {
                action(disk);
                //遍历当前磁盘下的分区
                foreach (var partition in disk.Partitions)
                {
                    // Because of the as cast, the action receives null for any partition that is
                    // not a Device.
                    action(partition as DORREVEX.DF.Domain.Device);
                }
                
            }
        }
    }
}
