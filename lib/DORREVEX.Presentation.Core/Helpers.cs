using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DORREVEX.DF.Domain;

namespace DORREVEX.Presentation.Core
{
    public static class ContextMenuHelper
    {
        public static MenuItem GetMenuItemByTag(FrameworkElement element, string tag)
        {
            return element.GetMenuItemByTag(tag);
        }

        public static void SetMenuItemEmabled(ItemCollection items, IEnumerable<string> enabledItems)
        {
            WpfExtension.SetMenuItemsEnabled(items, enabledItems);
        }
    }

    public static class WindowShotHelper
    {
        /// <summary>
        /// Saves a picture of the window (to the case temp folder by default) and logs it in the case.
        /// </summary>
        public static void RecordShotLog(Window window, string title, string path = "")
        {
            try
            {
                var folder = string.IsNullOrEmpty(path) ? GlobalView.CurrentCase?.CaseTempPath : path;
                if (window == null || folder == null || window.ActualWidth < 1 || window.ActualHeight < 1)
                {
                    return;
                }
                var bitmap = new RenderTargetBitmap((int)window.ActualWidth, (int)window.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(window);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                Directory.CreateDirectory(folder);
                var file = Path.Combine(folder, "Shot_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png");
                using (var stream = File.Create(file))
                {
                    encoder.Save(stream);
                }
                GlobalView.CurrentCase?.WriteLog(title + " " + file);
            }
            catch (Exception ex)
            {
                LogHelper.Error("RecordShotLog " + title, ex);
            }
        }
    }
}
