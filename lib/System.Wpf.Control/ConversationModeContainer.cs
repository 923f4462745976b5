using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace System.Wpf.Control
{
    /// <summary>
    /// Chat bubbles page by page; scrolling to the end adds the next page.
    /// </summary>
    public class ConversationModeContainer : StackPanel
    {
        private const int PageSize = 20;

        private int _PageIndex;

        public ConversationModeContainer()
        {
            Loaded += (s, e) =>
            {
                if (Parent is ScrollViewer viewer)
                {
                    viewer.ScrollChanged -= Viewer_ScrollChanged;
                    viewer.ScrollChanged += Viewer_ScrollChanged;
                }
            };
        }

        /// <summary>
        /// Number of data items in the whole source.
        /// </summary>
        public int TotalCount { get; set; }


        /// <summary>
        /// Makes the elements shown for one data item.
        /// </summary>
        public event Func<object, IList<UIElement>> CreatUIFromData;

        /// <summary>
        /// Gives the data items of a page (1-based index, page size).
        /// </summary>
        public event Func<int, int, IEnumerable<object>> GetNextPageData;

        public static void SetHAlignment(FrameworkElement element, HorizontalAlignment alignment)
        {
            element.HorizontalAlignment = alignment;
        }

        public void Reset()
        {
            Children.Clear();
            _PageIndex = 0;
            LoadNextPage();
        }

        private void LoadNextPage()
        {
            if (GetNextPageData == null || CreatUIFromData == null || _PageIndex * PageSize >= TotalCount)
            {
                return;
            }
            var items = GetNextPageData(++_PageIndex, PageSize);
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                var elements = CreatUIFromData(item);
                if (elements != null)
                {
                    foreach (var element in elements)
                    {
                        Children.Add(element);
                    }
                }
            }
        }

        private void Viewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight - 1)
            {
                LoadNextPage();
            }
        }
    }
}
