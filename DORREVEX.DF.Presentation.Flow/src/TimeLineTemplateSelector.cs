/*
 * Picks the cell template for a DevExpress grid row from the year, month or day level of the row's
 * timeline item. The template is looked up by resource key through the cell's container.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.XDD.ForensicService;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 根据时间线数据模版类型（年、月、日）自动选择相应的模版
    /// </summary>
    public class TimeLineTemplateSelector : DataTemplateSelector
    {
        public DataTemplate YearTemplate { get; set; }
        public DataTemplate MonthTemplate { get; set; }
        public DataTemplate DayTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only EditGridCellData is accepted. The row behind the cell must be a
            // BaseTimelineItem; otherwise tempItem is null and no template is chosen.
            BaseTimelineItem tempItem = item as EditGridCellData == null ? null : (((GridCellData)item).RowData.Row as BaseTimelineItem);
            if (tempItem == null) return null;
            FrameworkElement element = container as FrameworkElement;
            DataTemplate template = null;
            // FindResource searches the container and its ancestors' resources and throws when a
            // key is missing. Any Type value other than Year, Month or Day leaves template null.
            switch (tempItem.Type)
            {
                case EnumDateTime.Year:
                    template = element.FindResource("YearFileX") as DataTemplate;
                    break;
                case EnumDateTime.Month:
                    template = element.FindResource("MonthFileX") as DataTemplate;
                    break;
                case EnumDateTime.Day:
                    template = element.FindResource("DayFileX") as DataTemplate;
                    break;
            }
            return template;
        }
    }
}
