/*
 * Code-behind for the BitLocker key entry view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
	/// <summary>
	/// BitLockerPassword.xaml 的交互逻辑
	/// </summary>
	public partial class BitLockerPassword : UserControl
	{
		public BitLockerPassword()
		{
			this.InitializeComponent();
		}
	}
}
