/*
 * Treats two added sources as duplicates when their paths, passed through ToSafeString, match
 * under ordinal, case-sensitive string equality. The hash is taken from that same string so
 * hash-based lookups agree with Equals, and Single exposes one shared instance.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 在添加文件时用来判断是否重复
    /// </summary>
    public class AddDeviceInfoEqualityComparer : IEqualityComparer<AddDeviceInfo>
    {
        private static readonly AddDeviceInfoEqualityComparer _Single = new AddDeviceInfoEqualityComparer();
        public static AddDeviceInfoEqualityComparer Single
        {
            get { return AddDeviceInfoEqualityComparer._Single; }
        }

        public bool Equals(AddDeviceInfo x, AddDeviceInfo y)
        {
            return x.Path.ToSafeString().Equals(y.Path.ToSafeString());
        }

        public int GetHashCode(AddDeviceInfo obj)
        {
            return obj.Path.ToSafeString().GetHashCode();
        }
    }
}
