/*
 * Picks an icon brush for a FileItemType value in WPF bindings. It returns one of the brush
 * properties, which are set on the converter, for example in XAML, before it is used. It only
 * converts one way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceManagerIconConverter : IValueConverter
    {
        public Brush FileIconBrush { get; set; }
        public Brush FolderIconBrush { get; set; }
        public Brush DiskIconBrush { get; set; }
        public Brush PartitionIconBrush { get; set; }
        public Brush RarIconBrush { get; set; }
        public Brush RootIconBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a FileItemType, including null, gives null. So does a
            // FileItemType member with no case below, which reaches the default break and falls
            // through to the final return.
            if (value is FileItemType)
            {
                FileItemType type = (FileItemType)value;
                switch (type)
                {
                    case FileItemType.Root:
                        return RootIconBrush;
                    case FileItemType.File:
                        return FileIconBrush;
                    case FileItemType.Folder:
                        return FolderIconBrush;
                    case FileItemType.Disk:
                        return DiskIconBrush;
                    case FileItemType.Partition:
                        return PartitionIconBrush;
                    default:
                        break;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack always throws, so a binding that uses this converter must not write
            // values back to the source.
            throw new NotSupportedException();
        }
    }
}
