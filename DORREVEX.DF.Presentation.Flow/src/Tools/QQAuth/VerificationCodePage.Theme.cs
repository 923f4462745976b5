using System.Linq;
using DevExpress.Xpf.Core;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
	public partial class VerificationCodePage
	{
		#region Init
		/// <summary>
		/// Gives the page the theme registered by the pages before it.
		/// </summary>
		private void RefreshTheme()
		{
			ThemeManager.SetTheme(this, Theme.Themes.FirstOrDefault(t => t.FullName.Equals("DevExpress.Xpf.Themes.DorrevexTheme.v14.1")));
		}
		#endregion
	}
}
