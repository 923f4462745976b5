using System.Windows;
using System.Windows.Controls;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class AddDeviceRaid : UserControl
	{
		public AddDeviceRaid()
		{
			// Loads the XAML layout. Both grid fields are null until this runs.
			InitializeComponent();
		}

		/// <summary>
		/// Hands the grids' selections to the view model.
		/// </summary>
		private void grid_Loaded(object sender, RoutedEventArgs e)
		{
			this.GetViewModel<AddDeviceViewModel>().GridViewRaidLoadCommand.Execute(grid.SelectedItems);
		}

		private void MirrorGrid_Loaded(object sender, RoutedEventArgs e)
		{
			// Same hand-off as above, but for the mirror RAID grid and its own selection list.
			this.GetViewModel<AddDeviceViewModel>().GridViewMirrorRaidLoadCommand.Execute(MirrorGrid.SelectedItems);
		}
	}
}
