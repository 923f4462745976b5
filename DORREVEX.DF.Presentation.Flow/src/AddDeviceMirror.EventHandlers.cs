using System.Windows;
using System.Windows.Controls;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
public partial class AddDeviceMirror : UserControl
{
/// <summary>
/// Hands the grid's selection to the view model.
/// </summary>
private void grid_Loaded(object sender, RoutedEventArgs e)
{
this.GetViewModel<AddDeviceViewModel>().GridViewMirrorLoadCommand.Execute(grid.SelectedItems);
}
}
}
