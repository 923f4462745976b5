/*
 * Converts a bound DeviceInfo into an enabled flag for WPF bindings: Data that is a Disk yields
 * IsDiskEnabled, a Partition yields IsPartitionEnabled, and anything else yields false.
 */
using System;
using System.Windows.Data;
using DORREVEX.DF.Presentation.Flow;
using DORREVEX.DF.Domain;
using System.Globalization;

namespace DORREVEX.DF.Presentation.Flow
{
    public class DeviceInfoDiskEnabledConverter:IValueConverter
    {
        public bool IsDiskEnabled { get; set; }
        public bool IsPartitionEnabled { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DeviceInfo info = value as DeviceInfo;
            // Binding.DoNothing leaves the target property unchanged when the bound value is null
            // or not a DeviceInfo.
            if (info == null)
                return Binding.DoNothing;
            if (info.Data is Disk)
                if (IsDiskEnabled)
                    return true;
                else
                    return false;
            else if (info.Data is Partition)
                if (IsPartitionEnabled)
                    return true;
                else
                    return false;
            else return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works in one direction only, so a two-way binding that writes back
            // throws.
            throw new NotSupportedException();
        }
    }
}
