/*
 * A page for entering a verification code, which reports the outcome through the MvvmLight default
 * Messenger as a VerifiCodeInputStatu message. Cancel, OK and the refresh text block each send a
 * message with VCStatu Cancle, Success or Refresh. Cancel and OK then navigate back. Bindings
 * resolve against the page itself once it has loaded, and the code image arrives through the
 * VerifiCodeImage property.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using DORREVEX.Presentation.Core;
using project;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
	/// <summary>
	/// Interaction logic for VerificationCodePage.xaml
	/// </summary>
	public partial class VerificationCodePage : Page, System.ComponentModel.INotifyPropertyChanged
	{
		#region Init

		public VerificationCodePage()
		{
			RefreshTheme();
			InitializeComponent();
			// DataContext and the theme are applied on Loaded, not here, so they happen after the
			// page has been built from XAML.
			this.Loaded += new RoutedEventHandler(VerificationCodePage_Loaded);
		}

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChange(string prop)
        {
            // Copying the event to a local means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var ev = PropertyChanged;
            if (ev == null)
            {
                return;
            }

            ev(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }

        private void VerificationCodePage_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;

            DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("DorrevexTheme", "DevExpress.Xpf.Themes.DorrevexTheme.v14.1", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.DorrevexTheme.v14.1";
            // Registering only when no theme with this full name exists keeps repeated loads of
            // the page from registering it twice.
            if (!DevExpress.Xpf.Core.Theme.Themes.Any(t => t.FullName.Equals("DevExpress.Xpf.Themes.DorrevexTheme.v14.1")))
            {
                DevExpress.Xpf.Core.Theme.RegisterTheme(theme);
            }
            
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
        }

        public ICommand BtnCancle
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => 
                {
                    // Without a navigation service or back history, nothing is sent and the button
                    // does nothing.
                    if (NavigationService != null)
                    {
                        if (NavigationService.CanGoBack)
                        {
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new VerifiCodeInputStatu(VCStatu.Cancle));
                            NavigationService.GoBack();
                        }
                    }
                }); }
        }

        public ICommand BtnOK
		{
			get
			{
				return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
				{
					// Empty or whitespace-only input shows a localized prompt, keeps the page open
					// and sends no message.
					if (string.IsNullOrWhiteSpace(Code))
					{
						DORREVEX.XDD.Control.DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingShuRuYanZhengMa_002"), true, true);
					}
					else
					{
						if (NavigationService != null)
						{
							if (NavigationService.CanGoBack)
							{
								// The message carries the typed code and is sent before GoBack.
								GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new VerifiCodeInputStatu(VCStatu.Success) { VerifiCode = this.Code });
								NavigationService.GoBack();
							}
						}
					}
				});
			}
		}

        private string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value; NotifyPropertyChange("Code"); }
        }

        private System.Windows.Media.ImageSource _verifiCodeImage;

        public System.Windows.Media.ImageSource VerifiCodeImage
        {
            get { return _verifiCodeImage; }
            // Nothing in this page assigns the image; outside code sets it and the change
            // notification updates the binding.
            set { _verifiCodeImage = value; NotifyPropertyChange("VerifiCodeImage"); }
        }

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //刷新 验证码
            if(this.NavigationService != null)
            {
                if (NavigationService.CanGoBack)
                {
                    // Refresh sends an empty code, and unlike the buttons it does not navigate, so
                    // the page stays open.
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new VerifiCodeInputStatu(VCStatu.Refresh) { VerifiCode = "" });
                }
            }
        }

        private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
            if (key.Equals(Key.Enter))
            {
                // Pressing Enter runs the same check and message as the OK button.
                BtnOK.Execute(null);
            }
        }

		#endregion
	}
}
