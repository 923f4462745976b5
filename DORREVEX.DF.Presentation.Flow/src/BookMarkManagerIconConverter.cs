/*
 * Maps a bookmark kind to a brush for one-way WPF binding. Folder gets FolderIconBrush, while File
 * and Data share FileIconBrush. Both brushes are assigned from outside, and an unassigned one
 * comes back as null.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using DORREVEX.DF.Domain;

    public class BookMarkManagerIconConverter : IValueConverter
    {
        private Brush pe;
        private Brush pf;

        public Brush FileIconBrush
        {
            get
            {
                return this.pe;
            }
            set
            {
                this.pe = value;
            }
        }

        public Brush FolderIconBrush
        {
            get
            {
                return this.pf;
            }
            set
            {
                this.pf = value;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a BookmarkType, including null, gives null. So does any enum
            // member the switch does not list.
            if (!(value is BookmarkType))
            {
                return null;
            }
            switch ((BookmarkType) value)
            {
                case BookmarkType.Folder:
                    return this.FolderIconBrush;
                case BookmarkType.File:
                case BookmarkType.Data:
                    return this.FileIconBrush;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion runs one way only, so a two-way binding would reach this exception.
            throw new NotSupportedException();
        }
    }
}
