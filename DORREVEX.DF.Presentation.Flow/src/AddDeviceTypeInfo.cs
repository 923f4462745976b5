/*
 * A WPF user control keeps its delete and reordering buttons, and the matching context-menu items,
 * enabled only while its grid has a selection. A bindable tree node type describes device-type
 * entries, and a selector hands each node's child list to the DevExpress tree.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
public partial class AddDeviceMirror : UserControl
{
public AddDeviceMirror()
{
InitializeComponent();
}
/// <summary>
/// Each button and its context-menu item for the same action get the same state, so with nothing
/// selected all five actions are disabled.
/// </summary>
private void grid_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
{
bool item = grid.SelectedItems.Count > 0;
btDelete.IsEnabled = item;
ContextMenuHelper.GetMenuItemByTag(grid, "miDelete").IsEnabled = item;
btUp.IsEnabled = item;
ContextMenuHelper.GetMenuItemByTag(grid, "miUp").IsEnabled = item;
btDown.IsEnabled = item;
ContextMenuHelper.GetMenuItemByTag(grid, "miDown").IsEnabled = item;
btFirst.IsEnabled = item;
ContextMenuHelper.GetMenuItemByTag(grid, "miFirst").IsEnabled = item;
btLast.IsEnabled = item;
ContextMenuHelper.GetMenuItemByTag(grid, "miLast").IsEnabled = item;
}
}
public class AddDeviceTypeInfo : ViewModelBase
{
private string _Icon;
private string _Label;
private bool _IsEnabled;
private ObservableCollection<AddDeviceTypeInfo> _Items;
private AddDeviceTypeInfoType _InfoType;
public string Icon
{
get
{
return _Icon;
}
set
{
_Icon = value;
OnPropertyChanged("Icon");
}
}
public string Label
{
get
{
return _Label;
}
set
{
_Label = value;
OnPropertyChanged("Label");
}
}
public bool IsEnabled
{
get
{
return _IsEnabled;
}
set
{
_IsEnabled = value;
OnPropertyChanged("IsEnabled");
}
}
public ObservableCollection<AddDeviceTypeInfo> Items
{
get
{
return _Items;
}
set
{
_Items = value;
OnPropertyChanged("Items");
}
}
public AddDeviceTypeInfoType InfoType
{
get
{
return _InfoType;
}
set
{
_InfoType = value;
this.OnPropertyChanged("InfoType");
}
}
/// <summary>
/// New nodes start enabled with an empty child list, so SelectChildren returns a collection rather
/// than null unless Items is later reassigned.
/// </summary>
public AddDeviceTypeInfo()
{
_IsEnabled = true;
_Items = new ObservableCollection<AddDeviceTypeInfo>();
}
}
public class AddDeviceTypeChildNodesSelector : IChildNodesSelector
{
/// <summary>
/// An item that is not an AddDeviceTypeInfo casts to null, and reading Items then throws
/// NullReferenceException.
/// </summary>
public IEnumerable SelectChildren(object item)
{
return (item as AddDeviceTypeInfo).Items;
}
}
}
