/*
 * Builds the column layouts for two grids in this control: a case list and a material list. Load
 * sets up both grids. Each layout mixes hand-made template columns, looked up by key in the
 * control's resources, with columns that DFGridViewHelper derives from a model type. Only
 * ColumnsSource is assigned here; no row data is set.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// CaseManagement.xaml 的交互逻辑
    /// </summary>
    public partial class CaseManagement : UserControl
    {
        /// <summary>
        /// 布局所有控件，加载数据
        /// </summary>
        public void Load()
        {
            LoadCaseGridView();
            LoadMaterialGridView();
        }
        
        /// <summary>
        /// 加载案件列表
        /// </summary>
        private void LoadCaseGridView()
        {
            List<IGridViewColumn> tables = new List<IGridViewColumn>();
            // This column comes first, so it is the leftmost in the case grid and is tied to the
            // Checked field. TryFindResource returns null for a missing key, and the column then
            // has no template.
            tables.Add(new GridViewColumn()
            {
                FieldName = "Checked",
                Header = "",
                Width = 94,
                IsDynamic = false,
                Type = GridViewColumnType.TemplateColumn,
                Template = this.TryFindResource("checked_data_template") as DataTemplate,
                IsDistinct = false
            });

            // The columns derived from the model go between the selection column and the action
            // column, in the order the helper returns them.
            List<IGridViewColumn> templates = DORREVEX.Presentation.Core.DFGridViewHelper.GetColumns(typeof(HistoryCaseModel));
            tables.AddRange(templates);

            // This column has no FieldName, so its cells come only from the handle template.
            tables.Add(new GridViewColumn()
            {                    
                Header = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_CaoZuo_1"),
                Width = 94,
                IsDynamic = false,
                Type = GridViewColumnType.TemplateColumn,
                Template = this.TryFindResource("handle_data_template") as DataTemplate,
                IsDistinct = false
            });

            // The list is assigned only after it is complete, so the grid gets the full layout at
            // once.
            this.gridView.ColumnsSource = tables;
        }
        /// <summary>
        /// 加载证物分类
        /// </summary>
        private void LoadMaterialGridView()
        {
            List<IGridViewColumn> tables = new List<IGridViewColumn>();

            // The serial column is added first, so it is the leftmost column in the material grid.
            tables.Add(new GridViewColumn()
            {
                Header = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuHao_1"),
                Width = 50,
                IsDynamic=false,
                Type = GridViewColumnType.TemplateColumn,
                Template = this.TryFindResource("serial_data_template") as DataTemplate,
                IsDistinct = false
            });

            List<IGridViewColumn> templates = DORREVEX.Presentation.Core.DFGridViewHelper.GetColumns(typeof(HistoryMaterialModel));
            tables.AddRange(templates);

            this.gridViewM.ColumnsSource = tables;
        }
    }
}
