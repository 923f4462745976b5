/*
 * Checks a BitLocker key typed into the dialog. It opens either an image file or a live disk,
 * loads the BitLocker partition through native calls, and passes the key text and chosen key type
 * to KeyToVerify. On success it stores the partition handle and closes Window. Any other outcome
 * leaves the dialog open.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Service;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.ExternalCore;
using DORREVEX.DF.ExternalCore.Services;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class BitLockerPasswordViewModel : DFPageViewModelBase
	{
		private DeviceInfo _deviceInfo;
		private BitLockerKeyType _bitLockerKeyType;
		private PhysicalDeviceType _physicalDeviceType;
		private Partition _partition;
		private string _mirrorPath;
		/// <summary>
		/// Chooses between the image path, which uses _partition, _physicalDeviceType and
		/// _mirrorPath, and the live disk path, which uses _deviceInfo, in confirm, cancel and
		/// close.
		/// </summary>
		private bool IsAddDeviceInfo;

		/// <summary>
		/// 确定
		/// </summary>
		public ICommand ConfirmCommand { get; set; }

		/// <summary>
		/// 取消
		/// </summary>
		public ICommand CancelCommand { get; set; }

		public void InitCommands()
		{
			// The ?? keeps existing commands, so a repeated InitCommands call does not replace
			// them.
			this.ConfirmCommand = this.ConfirmCommand ?? new RelayCommand(new Action(this.OnConfirmCommand));
			this.CancelCommand = this.CancelCommand ?? new RelayCommand(new Action(this.OnCancelCommand));
		}

		/// <summary>
		/// 父窗口
		/// </summary>
		public Window Window { get; set; }

		public string DeviceName
		{
			get { return this._deviceName; }
			set { this._deviceName = value; this.OnPropertyChanged("DeviceName"); }
		}

		public string BitLockerText
		{
			get { return this._bitLockerText; }
			set { this._bitLockerText = value; this.OnPropertyChanged("BitLockerText"); }
		}

		private string _deviceName;
		private string _bitLockerText;

		public bool? IsCheckedPassword
		{
			get { return this._isCheckedPassword; }
			set { this._isCheckedPassword = value; base.OnPropertyChanged("IsCheckedPassword"); }
		}
		private bool? _isCheckedPassword;

		public bool? IsCheckedRecovery
		{
			get { return this._isCheckedRecovery; }
			set { this._isCheckedRecovery = value; base.OnPropertyChanged("IsCheckedRecovery"); }
		}
		private bool? _isCheckedRecovery;

		private void OnConfirmCommand()
		{
			string bitlockerText;
			int result;
			
			try 
			{
				Partition p = null;
				
				
				// Only an explicit true selects the password key; false or null selects the
				// recovery key.
				_bitLockerKeyType = (_isCheckedPassword == true)
										? BitLockerKeyType.BITLOCKER_ENTER_PASSWORD_KEY
										: BitLockerKeyType.BITLOCKER_ENTER_RECOVERY_KEY;
				IntPtr wholePatitionHandle = IntPtr.Zero;
				// In the image path the source is opened by its physical type. Any other type
				// leaves the handle zero, so the user gets a message and confirm stops.
				if (IsAddDeviceInfo == true)
				{
					IntPtr hdiskHandle = IntPtr.Zero;
					if (_physicalDeviceType == PhysicalDeviceType.Phisical)
					{
						hdiskHandle = DeviceCoreDll.OpenFile(_mirrorPath);
					}
					else if (_physicalDeviceType == PhysicalDeviceType.Mirror)
					{
						hdiskHandle = DeviceCoreDll.OpenMirror(_mirrorPath);
					}
					else if (_physicalDeviceType == PhysicalDeviceType.AFF)
					{
						hdiskHandle = DeviceCoreDll.OpenAFF(_mirrorPath);
					}
					if (hdiskHandle == IntPtr.Zero) 
					{
						DorrevexMessageBox.ShowInfo("句柄为0，请重试！", true, true);
						return;
					}

					// The type byte is 0x11 for Phisical, and for Mirror or AFF it is the enum
					// value cast to byte. The sector range comes from _partition.
					wholePatitionHandle = BitLockerDllCore.LoadBitLockerPartition(hdiskHandle,
																				 _partition.SectorOffset,
																				 _partition.TotalSectors,
																				 (byte)(_physicalDeviceType == PhysicalDeviceType.Phisical
																						? 0x11
																						: (byte)_physicalDeviceType),
																				 0u);
				}
				else
				{
					// The parent disk is refreshed and opened by number. The partition with the
					// same ID as _deviceInfo is looked up so it can receive the handle later.
					Disk disk = DeviceInfo.Update(_deviceInfo.Parent);
					IntPtr wholeDiskHandle = DeviceCoreDll.OpenDevice(disk.DiskNumber);
					disk.OpenHandle = wholeDiskHandle;
					p = disk.Partitions.Where(item => item.ID == (string)_deviceInfo.ID).FirstOrDefault();
					wholePatitionHandle = BitLockerDllCore.LoadBitLockerPartition(disk.OpenHandle, _deviceInfo.SectorOffset, _deviceInfo.TotalSection, (byte)0x11, 0u);
				}
							
				bitlockerText = BitLockerText;
				result = BitLockerDllCore.KeyToVerify(wholePatitionHandle, bitlockerText, (uint)_bitLockerKeyType);

				// Only kBitLockerStatus_ok continues; a wrong key or any other status shows a
				// message and returns with the dialog still open.
				if (result == (int)BitLockerStatus.kBitLockerStatus_error_key)
				{
					DorrevexMessageBox.ShowInfo("密码错误", true, true);
					return;
				}
				else if (result == (int)BitLockerStatus.kBitLockerStatus_ok)
				{
					DorrevexMessageBox.ShowInfo("验证成功！", true, true);
				}
				else 
				{
					DorrevexMessageBox.ShowInfo("发生异常，请重新输入！", true, true);
					return;
				}

				// In the live disk path the device is marked verified even when no partition
				// matched its ID.
				if (IsAddDeviceInfo == true)
				{
					_partition.OpenHandle = wholePatitionHandle;
				}		
				else
				{
					if (p != null)
					{
						p.OpenHandle = wholePatitionHandle;
					}
					_deviceInfo.IsVerifyBitLocker = true;
				}	
							
				Window window = this.Window;
				if (window == null) return;
				window.Close();
			}
			catch (Exception ex) 
			{
				// Any exception while opening or verifying is logged and reported, and the dialog
				// stays open.
				LogHelper.Error("BitLockerPasswordViewModel OnConfirmCommand", ex);
				DorrevexMessageBox.ShowInfo("发生异常，详情请查看日志！", true, true);
			}
		}

		private void OnCancelCommand()
		{
			// Outside the IsAddDeviceInfo path, cancel closes at once. Inside it, the user must
			// confirm skipping the partition.
			if(this.IsAddDeviceInfo == false)
			{
				Window window = this.Window;
				if (window == null) return;
				window.Close();
			}
			else
			{
				if (DorrevexMessageBox.ShowQuestion("关闭后将跳过解析该分区，确认关闭？", Language.Get("LANGKEY_Shi_03210"), Language.Get("LANGKEY_Fou_03211"), true) == true)
				{
					Window window = this.Window;
					if (window == null) return;
					window.Close();
				}
			}		
		}

		//重写关闭窗口方法
		public override bool CloseingWindow()
		{
			// This returns false only in the IsAddDeviceInfo path, when the user does not confirm
			// skipping the partition.
			if(IsAddDeviceInfo == true)
			{
				if(DorrevexMessageBox.ShowQuestion("关闭后将跳过解析该分区，确认关闭？", Language.Get("LANGKEY_Shi_03210"), Language.Get("LANGKEY_Fou_03211"), true) == true)
				{
					return true;
				}
				return false;
			}
			return true;
		}
	}
}
