/*
 * Code-behind for a view that edits RAID member rows in two grids: a main grid of DeviceInfo rows
 * and a mirror grid of AddDeviceInfo rows. The view model's VisibilityMirror decides which grid
 * and item source the shared handlers act on. Grid selection turns the toolbar buttons and
 * matching context menu items on or off. Offset cells clamp typed values to each row's
 * TotalSection. RAID type, manufacturer and missing-disk clicks update AddDeviceViewModel flags
 * and rows in place, then Refresh the affected grid.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.CommonEnum;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class AddDeviceRaid : UserControl
	{
		/// <summary>
		/// Re-entry guard shared by both offset handlers; set only while one typed value is being
		/// applied to every row, so the TextChanged events raised by writing back clamped text are
		/// ignored.
		/// </summary>
		private bool applyingAllOffset;

		/// <summary>
		/// Both grids drive the same five toolbar buttons, so whichever grid raised the latest
		/// selection change decides their state; context menu items are found by tag on this grid
		/// only.
		/// </summary>
		private void grid_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
		{
			bool hasSelection;
			if (this.grid.SelectedItems.Count > 0)
			{
				hasSelection = true;
			}
			else
			{
				hasSelection = false;
			}
			this.btDelete.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.grid, "miDelete").IsEnabled = hasSelection;
			this.btUp.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.grid, "miUp").IsEnabled = hasSelection;
			this.btDown.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.grid, "miDown").IsEnabled = hasSelection;
			this.btFirst.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.grid, "miFirst").IsEnabled = hasSelection;
			this.btLast.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.grid, "miLast").IsEnabled = hasSelection;
		}

		/// <summary>
		/// Mirror-grid twin of grid_OnSelectedChanged; it enables the same buttons but looks up the
		/// context menu items on MirrorGrid.
		/// </summary>
		private void MirrorGrid_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
		{
			bool hasSelection;
			if (this.MirrorGrid.SelectedItems.Count > 0)
			{
				hasSelection = true;
			}
			else
			{
				hasSelection = false;
			}
			this.btDelete.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.MirrorGrid, "miDelete").IsEnabled = hasSelection;
			this.btUp.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.MirrorGrid, "miUp").IsEnabled = hasSelection;
			this.btDown.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.MirrorGrid, "miDown").IsEnabled = hasSelection;
			this.btFirst.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.MirrorGrid, "miFirst").IsEnabled = hasSelection;
			this.btLast.IsEnabled = hasSelection;
			ContextMenuHelper.GetMenuItemByTag(this.MirrorGrid, "miLast").IsEnabled = hasSelection;
		}

		/// <summary>
		/// Raw offset edits on the main grid. An entry at or above TotalSection is clamped to
		/// TotalSection: with TotalSection 5000, typing "6000" sets RaidOffset to 5000, while
		/// "4000" passes through as 4000.
		/// </summary>
		private void DorrevexNumberTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			DorrevexNumberTextBox dorrevexNumberTextBox;
			if ((dorrevexNumberTextBox = (sender as DorrevexNumberTextBox)) != null)
			{
				// A blank box is left alone, so RaidOffset keeps its previous value until a number
				// is typed.
				if (dorrevexNumberTextBox.Text.IsNullOrEmptyOrWhiteSpace())
				{
					return;
				}
				// Unchecked means only the row bound to this cell changes; checked means the typed
				// value is applied to every row in RaidDeviceItemsSource.
				if (!this.cb_all_offset.IsChecked.Value)
				{
					DeviceInfo deviceInfo = (dorrevexNumberTextBox.DataContext as EditGridCellData).RowData.Row as DeviceInfo;
					if (deviceInfo != null)
					{
						// A failed parse, such as text too long for a ulong, is treated like an
						// out-of-range value and becomes TotalSection.
						if (!ulong.TryParse(dorrevexNumberTextBox.Text, out ulong offset) || offset >= deviceInfo.TotalSection)
						{
							dorrevexNumberTextBox.Text = deviceInfo.TotalSection.ToString();
							deviceInfo.RaidOffset = deviceInfo.TotalSection;
						}
						else
						{
							deviceInfo.RaidOffset = offset;
						}
					}
				}
				else
				{
					if (this.applyingAllOffset)
					{
						return;
					}
					this.applyingAllOffset = true;
					// The text is copied before the loop because clamping an earlier row
					// overwrites the box; with rows of TotalSection 5000 and 8000 and "6000"
					// typed, the first row gets 5000, the box shows "5000", and the second row
					// still parses "6000" and gets 6000.
					string typedText = dorrevexNumberTextBox.Text;
					try
					{
						foreach (DeviceInfo raidRow in this.GetViewModel<AddDeviceViewModel>().RaidDeviceItemsSource)
						{
							if (!ulong.TryParse(typedText, out ulong offset) || offset >= raidRow.TotalSection)
							{
								// Writing Text here raises TextChanged again on the same box; that
								// nested call returns at once while applyingAllOffset is set.
								dorrevexNumberTextBox.Text = raidRow.TotalSection.ToString();
								raidRow.RaidOffset = raidRow.TotalSection;
							}
							else
							{
								raidRow.RaidOffset = offset;
							}
						}
					}
					finally
					{
						this.applyingAllOffset = false;
					}
				}
				// The row objects were changed in code, so the grid is refreshed to show the new
				// RaidOffset values.
				this.grid.Refresh();
			}
		}

		/// <summary>
		/// Same rules as DorrevexNumberTextBox_TextChanged, applied to the mirror grid and its
		/// AddDeviceInfo rows.
		/// </summary>
		private void DorrevexNumberTextBoxMirror_TextChanged(object sender, TextChangedEventArgs e)
		{
			DorrevexNumberTextBox dorrevexNumberTextBox;
			if ((dorrevexNumberTextBox = (sender as DorrevexNumberTextBox)) != null)
			{
				if (dorrevexNumberTextBox.Text.IsNullOrEmptyOrWhiteSpace())
				{
					return;
				}
				if (!this.cb_all_offset.IsChecked.Value)
				{
					AddDeviceInfo addDeviceInfo = (dorrevexNumberTextBox.DataContext as EditGridCellData).RowData.Row as AddDeviceInfo;
					if (addDeviceInfo != null)
					{
						if (!ulong.TryParse(dorrevexNumberTextBox.Text, out ulong offset) || offset >= addDeviceInfo.TotalSection)
						{
							dorrevexNumberTextBox.Text = addDeviceInfo.TotalSection.ToString();
							addDeviceInfo.RaidOffset = addDeviceInfo.TotalSection;
						}
						else
						{
							addDeviceInfo.RaidOffset = offset;
						}
					}
				}
				else
				{
					if (this.applyingAllOffset)
					{
						return;
					}
					this.applyingAllOffset = true;
					string typedText = dorrevexNumberTextBox.Text;
					try
					{
						foreach (AddDeviceInfo mirrorRow in this.GetViewModel<AddDeviceViewModel>().MirrorRaidDeviceItemsSource)
						{
							if (!ulong.TryParse(typedText, out ulong offset) || offset >= mirrorRow.TotalSection)
							{
								// As in the main-grid handler, writing Text re-enters this
								// handler, which returns at once while applyingAllOffset is true.
								dorrevexNumberTextBox.Text = mirrorRow.TotalSection.ToString();
								mirrorRow.RaidOffset = mirrorRow.TotalSection;
							}
							else
							{
								mirrorRow.RaidOffset = offset;
							}
						}
					}
					finally
					{
						this.applyingAllOffset = false;
					}
				}
				this.MirrorGrid.Refresh();
			}
		}

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			AddDeviceViewModel viewModel = this.GetViewModel<AddDeviceViewModel>();
			RaidType raidType = (RaidType)viewModel.RaidTypeSelectedItem.Value;
			Manufacturer manufacturer = (Manufacturer)viewModel.ManufacturerSelectedItem.Value;
			// Raid10 and Raid01 turn off the rotate, block, manufacturer and lazy-check options.
			// They also drop extra rows and clear every missing flag in whichever grid is active.
			if (raidType == RaidType.Raid10 || raidType == RaidType.Raid01)
			{
				viewModel.RotateMod = false;
				viewModel.BlockCanUse = false;
				viewModel.Manufacturer = false;
				viewModel.LazyCheck = false;
				this.RemoveBlockSource(viewModel);
				if (viewModel.VisibilityMirror == Visibility.Visible)
				{
					foreach (AddDeviceInfo addDeviceInfo in viewModel.MirrorRaidDeviceItemsSource)
					{
						if (addDeviceInfo.IsRaidMissing)
						{
							addDeviceInfo.IsRaidMissing = false;
						}
					}
					this.MirrorGrid.Refresh();
					return;
				}
				foreach (DeviceInfo deviceInfo in viewModel.RaidDeviceItemsSource)
				{
					if (deviceInfo.IsRaidMissing)
					{
						deviceInfo.IsRaidMissing = false;
					}
				}
				this.grid.Refresh();
				return;
			}
			// In auto-analyze mode the rotate, manufacturer and lazy-check options stay off.
			// Otherwise they are on, and lazy check is on only for HP.
			if (viewModel.IsAutoAnalyze)
			{
				viewModel.RotateMod = false;
				viewModel.Manufacturer = false;
				viewModel.LazyCheck = false;
			}
			else
			{
				viewModel.RotateMod = true;
				viewModel.Manufacturer = true;
				viewModel.LazyCheck = manufacturer == Manufacturer.HP;
			}
			viewModel.BlockCanUse = true;
			// The missing count always comes from the mirror source, whatever grid is visible;
			// with DeviceCount 3 and 2 rows flagged missing, 3 - 2 = 1, so IsErr is cleared.
			int count = viewModel.MirrorRaidDeviceItemsSource.Count<AddDeviceInfo>((AddDeviceInfo n) => n.IsRaidMissing);
			if (viewModel.DeviceCount - count <= 1)
			{
				viewModel.IsErr = false;
			}
		}

		/// <summary>
		/// Deletes rows whose text equals a localized string, matching mirror rows by Path and main
		/// rows by Name, and lowers DeviceCount once per removed row so the two stay in step.
		/// </summary>
		private void RemoveBlockSource(AddDeviceViewModel vm)
		{
			if (vm.VisibilityMirror == Visibility.Visible)
			{
				// Walking from the end keeps RemoveAt from shifting rows that have not been
				// checked yet.
				for (int i = vm.MirrorRaidDeviceItemsSource.Count - 1; i >= 0; i--)
				{
					if (vm.MirrorRaidDeviceItemsSource[i].Path.Equals(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Kong_03093")))
					{
						vm.MirrorRaidDeviceItemsSource.RemoveAt(i);
						vm.DeviceCount--;
					}
				}
				return;
			}
			for (int j = vm.RaidDeviceItemsSource.Count - 1; j >= 0; j--)
			{
				if (vm.RaidDeviceItemsSource[j].Name.Equals(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Kong_03094")))
				{
					vm.RaidDeviceItemsSource.RemoveAt(j);
					vm.DeviceCount--;
				}
			}
		}

		private void IsRaidMissing_OnClick(object sender, RoutedEventArgs e)
		{
			CheckBox checkBox;
			if ((checkBox = (sender as CheckBox)) != null)
			{
				AddDeviceViewModel viewModel = this.GetViewModel<AddDeviceViewModel>();
				RaidType raidType = (RaidType)viewModel.RaidTypeSelectedItem.Value;
				if (viewModel.VisibilityMirror == Visibility.Visible)
				{
					AddDeviceInfo addDeviceInfo = (checkBox.DataContext as EditGridCellData).RowData.Row as AddDeviceInfo;
					// A row whose Path equals this localized text is always forced back to
					// missing, whatever the click did.
					if (addDeviceInfo != null && addDeviceInfo.Path.Equals(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Kong_03095")))
					{
						addDeviceInfo.IsRaidMissing = true;
						this.MirrorGrid.Refresh();
						return;
					}
					// The count includes this row's current flag, since the row is in the same
					// source.
					int count = viewModel.MirrorRaidDeviceItemsSource.Count<AddDeviceInfo>((AddDeviceInfo n) => n.IsRaidMissing);
					bool isRaidMissing = addDeviceInfo.IsRaidMissing;
					// For Raid10/Raid01 any missing mark is undone, so no row stays missing. For
					// other types a mark is undone only when two or more rows are flagged, which
					// leaves at most one missing row.
					if (raidType == RaidType.Raid10 || raidType == RaidType.Raid01)
					{
						if (count == 0 || !isRaidMissing)
						{
							return;
						}
					}
					else if (count <= 1 || !isRaidMissing)
					{
						return;
					}
					addDeviceInfo.IsRaidMissing = false;
					this.MirrorGrid.Refresh();
				}
				else
				{
					DeviceInfo deviceInfo = (checkBox.DataContext as EditGridCellData).RowData.Row as DeviceInfo;
					// Main-grid twin of the mirror branch, matching on Name instead of Path.
					if (deviceInfo != null && deviceInfo.Name.Equals(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Kong_03096")))
					{
						deviceInfo.IsRaidMissing = true;
						this.grid.Refresh();
						return;
					}
					int count = viewModel.RaidDeviceItemsSource.Count<DeviceInfo>((DeviceInfo n) => n.IsRaidMissing);
					bool isRaidMissing = deviceInfo.IsRaidMissing;
					if (raidType == RaidType.Raid10 || raidType == RaidType.Raid01)
					{
						if (count == 0 || !isRaidMissing)
						{
							return;
						}
					}
					else if (count <= 1 || !isRaidMissing)
					{
						return;
					}
					deviceInfo.IsRaidMissing = false;
					this.grid.Refresh();
				}
			}
		}

		private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			AddDeviceViewModel viewModel = this.GetViewModel<AddDeviceViewModel>();
			// Choosing HP turns lazy check on. Any other manufacturer turns it off and resets
			// DelaySize to 1.
			if ((Manufacturer)viewModel.ManufacturerSelectedItem.Value == Manufacturer.HP)
			{
				viewModel.LazyCheck = true;
				return;
			}
			viewModel.LazyCheck = false;
			viewModel.DelaySize = 1;
		}

		private void TextBoxBase_TextChanged(object sender, TextChangedEventArgs e)
		{
			DorrevexNumberTextBox dorrevexNumberTextBox;
			if ((dorrevexNumberTextBox = (sender as DorrevexNumberTextBox)) != null)
			{
				// A blank box is refilled with "1". Writing Text raises this handler again, and
				// "1" or "1024" passes through unchanged, so the nesting stops after one call.
				if (dorrevexNumberTextBox.Text.IsNullOrEmptyOrWhiteSpace())
				{
					dorrevexNumberTextBox.Text = "1";
					return;
				}
				// Values above 1024 are cut to 1024; for example "2000" becomes "1024", while
				// "500" is kept.
				if (int.Parse(dorrevexNumberTextBox.Text) > 1024)
				{
					dorrevexNumberTextBox.Text = "1024";
				}
			}
		}
	}
}
