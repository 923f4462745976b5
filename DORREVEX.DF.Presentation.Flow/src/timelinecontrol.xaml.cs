/*
 * Shows a case's files and directories on a timeline, with a grid listing the files behind any
 * timeline item the user clicks. Loading the control or clicking refresh runs the analysis on a
 * pool thread. The analysis wraps the case's matching items in a timeline collection, then hands
 * the result to the timeline on the UI thread. The Case setter also passes the case to the grid,
 * and the analysis reads Case, so it has to be set before the control loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DORREVEX.DF.Domain;
using System.Utility;
using DORREVEX.XDD.ForensicService;
using System.IO;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
	/// <summary>
	/// TimelineControl.xaml 的交互逻辑
	/// </summary>
	public partial class TimelineControl : UserControl, IView
	{
        private Case _Case=null;
        public Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
                // The grid gets the same case so its columns and rows work against the case the
                // timeline was built from.
                this.gridView.Case = value;
            }
        }

        public TimelineControl()
        {
            InitializeComponent();
            // Fixed dark blue background behind the timeline area.
            this.ftimeline.Background = new SolidColorBrush(Color.FromRgb(31, 76, 112));
            LinearGradientBrush bCreation = new LinearGradientBrush();
            bCreation.GradientStops.Add(new GradientStop(Colors.Red, 0));
            bCreation.StartPoint = new Point(0.5, 0);
            bCreation.EndPoint = new Point(0.5, 1);


            LinearGradientBrush bWrite = new LinearGradientBrush();
            bWrite.GradientStops.Add(new GradientStop(Colors.Goldenrod, 0));
            bWrite.GradientStops.Add(new GradientStop(Colors.DarkOrange, 1));
            bWrite.StartPoint = new Point(0.5, 0);
            bWrite.EndPoint = new Point(0.5, 1);


            LinearGradientBrush bAccess = new LinearGradientBrush();
            bAccess.StartPoint = new Point(0.5, 0);
            bAccess.EndPoint = new Point(0.5, 1);
            bAccess.GradientStops.Add(new GradientStop(Colors.SlateBlue, 0));
            bAccess.GradientStops.Add(new GradientStop(Colors.SlateGray, 1));

            // The second stop is added here, which makes the creation legend a vertical gradient
            // from red at the top to firebrick at the bottom.
            bCreation.GradientStops.Add(new GradientStop(Colors.Firebrick, 1));
            this.tbCreation.Background = bCreation;
            this.tbLastWrite.Background = bWrite;
            this.tbLastAccess.Background = bAccess;
            // Clicking a timeline item calls back into this control, which replaces the grid rows.
            this.ftimeline.OnTimelineItemClick = OnTimelineItemClick;

            List<IGridViewColumn> columns = new List<IGridViewColumn>();
            // A 94-wide template column bound to Checked goes first, ahead of the columns built
            // from FileX.
            var columnsOfExpandColumn = new DORREVEX.XDD.Control.GridViewColumn() { FieldName = "Checked", Header = "", Width = 94, IsDynamic = false, Type = GridViewColumnType.TemplateColumn, TemplateKey = "checked_data_template", IsDistinct = false };
            columns.Add(columnsOfExpandColumn);
            columns.AddRange(DFGridViewHelper.GetColumns(typeof(FileX)));
            this.gridView.ColumnsSource = columns;
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            BindData();
        }

        private void OnTimelineItemClick(IEnumerable<IFileX> files)
        {
            // Converts the clicked item's files to FileX so they match the FileX-based columns.
            var list = files.ConvertAll<FileX>();
            gridView.ItemsSource = list;
        }

        private void BindData()
        {
            // A localized status message stays visible until the background analysis finishes and
            // clears it.
            this.tbInfo.Text=DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiFenXiWenDang_03390");
            Executer.TryRunByThreadPool(() =>
            {
                var list = DoFileAnalysis();

                // Dispatcher.Invoke is required because ftimeline and tbInfo belong to the UI
                // thread, while this code runs on a pool thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.ftimeline.DataSource = list;
                    this.tbInfo.Text=string.Empty;
                }));
            }, true);
        }

        private IEnumerable<FileXTimelineItem> DoFileAnalysis()
        {
            // Keeps only items typed as File or Directory.
            return new FileXTimelineItemCollection(Case.FindFiles(s => s.Type == FileItemType.File || s.Type == FileItemType.Directory));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BindData();
        }

        private void cbExpand_Click(object sender, RoutedEventArgs e)
        {
            // Passes the checkbox's checked state to the timeline's ExpandAll.
            this.ftimeline.ExpandAll(cbExpand.IsChecked.Value);
        }
    }
}
