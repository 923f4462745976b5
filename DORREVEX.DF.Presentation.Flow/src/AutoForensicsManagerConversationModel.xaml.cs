/*
 * Renders a collection of conversation records as chat bubbles, loaded page by page. ItemsSource
 * is coerced so that it is kept only when its first item is an IConversation. A change clears the
 * container, resets the time-stamp tracking, sets the container's total count and resets it. The
 * container's page and build callbacks are answered by Container_GetNextPageData and
 * Container_CreatUIFromData, which hand each record to HandleMessage to be turned into controls.
 * Clicks on images, videos, maps, links and files either send a FileViewerMessage through the
 * MvvmLight messenger or open a shell target, while clicks on voice parts drive a single VLC media
 * player held by this control.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.IO;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Data;

    using GalaSoft.MvvmLight.Messaging;

    using DORREVEX.XDD.Control;
    using DORREVEX.XDD.Control.MultiMedia;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.Utility;
    using DORREVEX.DF.Presentation.ViewControl;

    using System.Wpf.Control;
    using DORREVEX.DF.FoundationService.Localization;
    using Image = System.Windows.Controls.Image;
    using MediaPlayer = DORREVEX.XDD.Control.MultiMedia.MediaPlayer;

    /// <summary>
    /// AutoForensicsManagerConversationModel.xaml 的交互逻辑
    /// </summary>
    public partial class AutoForensicsManagerConversationModel : UserControl, IViewControl, INotifyPropertyChanged
    {
        #region 私有字段
        /// <summary>
        /// Static, so one flag serves every instance of this control. It is set true on each
        /// ItemsSource change and turns false only once a conversation with a date has had its
        /// first time stamp built.
        /// </summary>
        private static bool isFirstMessage = true;


        /// <summary>
        /// Date of the most recent time stamp shown. Later conversations are compared against it,
        /// not against the previous conversation.
        /// </summary>
        private static DateTime lastDateTime;

        /// <summary>
        /// VLC library handle, loaded on the first audio click and kept for every later player.
        /// </summary>
        private LibVLCLibrary m_Library;

        /// <summary>
        /// The one media player used for voice playback. Each new click disposes the old player
        /// before creating the next.
        /// </summary>
        private MediaPlayer player;

        /// <summary>
        /// Voice control most recently clicked. Player_Event calls Completed on it when playback
        /// stops or ends.
        /// </summary>
        private VoiceControl lastVoiceControl;

        private Case _Case;

        #endregion

        public AutoForensicsManagerConversationModel()
        {
            InitializeComponent();
            // Wires the container's two callbacks: one builds the controls for a single record,
            // the other supplies a page of records taken from ItemsSource.
            container.CreatUIFromData += Container_CreatUIFromData;
            container.GetNextPageData += Container_GetNextPageData;
        }

        #region 属性 接口实现

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. Nothing happens when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }


        public Case Case
        {
            get { return _Case; }
            // Every assignment raises a Case change notification, even when the same value is set
            // again.
            set
            {
                _Case = value;
                NotifyPropertyChanged("Case");
            }
        }

        /// <summary>
        /// 是否排重
        /// </summary>
        public bool IsDistinct { get; set; }

        /// <summary>
        /// 判断数据源hashcode 是否相同
        /// </summary>
        public object ItemsSourceOwner { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        public IEnumerable ItemsSource
        {
            // Backed by ItemsSourceProperty, so reads return the coerced value. That value is null
            // when the sequence is empty or its first item is not an IConversation.
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// 数据源类型 依附树类型  目前只考虑使用树
        /// </summary>
        public DORREVEX.XDD.Control.TreeView OwnerTreeView { get; set; }


        /// <summary>
        /// 所有的列
        /// </summary>
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        /// <summary>
        /// 依附多视图
        /// </summary>
        public MultiView OwnerMultiView { get; set; }

        public string OwnerModuleToken { get; set; }

        public void SetSyncSelected(object obj)
        {
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 创建聊天内容用户控件
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private IList<UIElement> Container_CreatUIFromData(object data)
        {
            // Delegates to HandleMessage. A null result means the record produced no controls.
            return HandleMessage(data);
        }


        /// <summary>
        /// 获取下一个分页 聊天数据
        /// </summary>
        /// <param name="pgeIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private IEnumerable<object> Container_GetNextPageData(int pgeIndex, int pageSize)
        {
            // The page index is one-based: pgeIndex 3 with pageSize 20 skips 40 items and returns
            // items 41 to 60. A page past the end yields an empty sequence.
            if (this.ItemsSource == null)
                return null;
            // A source that cannot be viewed as IEnumerable<object>, such as a sequence of value
            // types, returns null instead of a page.
            var allItems = this.ItemsSource as IEnumerable<object>;
            if (allItems == null)
                return null;
            return allItems.Skip((pgeIndex - 1) * (pageSize)).Take(pageSize);
        }


        /// <summary>
        /// Builds the controls for one conversation record. The returned list holds any image or
        /// file bubbles split out of the record, then an optional time stamp, then the main bubble.
        /// Returns null when the item is not an IConversation or has no messages.
        /// </summary>
        private IList<UIElement> HandleMessage(object item)
        {
            var conversationObj = item as IConversation;
            if (conversationObj == null) return null;
            ConversationCtrol ctr = new ConversationCtrol();

            // The avatar falls back to the packaged default image when the path is empty, when the
            // file is missing, or when loading it throws.
            if (!string.IsNullOrEmpty(conversationObj.AvatarImage) && File.Exists(conversationObj.AvatarImage))
            {
                try
                {
                    ctr.Avatar = new BitmapImage(new Uri(conversationObj.AvatarImage));
                }
                catch (Exception)
                {
                    ctr.Avatar = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/DefaultAvatar.png"));
                }
            }
            else
            {
                ctr.Avatar = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/DefaultAvatar.png"));
            }

            // Nickname wins over account info. When both are empty, ShowName is left unset.
            if (!string.IsNullOrEmpty(conversationObj.NickName) || !string.IsNullOrEmpty(conversationObj.AccountInfo))
            {
                ctr.ShowName = string.IsNullOrEmpty(conversationObj.NickName) ? conversationObj.AccountInfo : conversationObj.NickName;
            }
            // Send puts the bubble on the right and Receiving puts it on the left. Any other state
            // keeps the control's default direction.
            switch (conversationObj.SendState)
            {
                case EnumSendState.Send:
                    ctr.DirectionValue = Direction.Right;
                    break;
                case EnumSendState.Receiving:
                    ctr.DirectionValue = Direction.Left;
                    break;
            }

            // This check runs after the avatar and name are set up, but a record without messages
            // still returns null and shows nothing.
            if (conversationObj.MessageList == null || !conversationObj.MessageList.Any())
                return null;

            List<UIElement> resultControlList = new List<UIElement>();
            // The rich control is the main bubble's content, and its Background is the source that
            // every part binds to below.
            RichMessageCtrol richCtrl = new RichMessageCtrol() { VerticalAlignment = VerticalAlignment.Center };
            ctr.Content = richCtrl;

            // Collects one element per message part, in order. Inline parts (text, links) and
            // UIElement parts are separated by type later on.
            List<DependencyObject> messageElements = new List<DependencyObject>();

            #region 多媒体集合

            // A part that throws while being built is logged and skipped, so one bad part does not
            // drop the rest of the record.
            foreach (var message in conversationObj.MessageList)
            {
                try
                {
                    switch (message)
                    {
                        #region 不带消息体
                        case Domain.ConversationInfoModels.StringMessage stringMessage:
                            Run stringCtrol = new Run() { BaselineAlignment = BaselineAlignment.Center, Text = stringMessage.MsgContent };
                            messageElements.Add(stringCtrol);
                            break;
                        #endregion

                        #region 带消息体

                        case Domain.ConversationInfoModels.ImageMessage imgMessage:
                            //图片当前有两个 原图 和缩略图
                            //  如有缩略图显示缩略图 点击打开原图
                            if (string.IsNullOrWhiteSpace(imgMessage.ThumbnailImagePath)
                                || (!imgMessage.ThumbnailImagePath.StartsWith("http")
                                && (!File.Exists(imgMessage.ThumbnailImagePath))))
                            {
                                // The placeholder replaces the thumbnail when the path is blank,
                                // or when it is local (not starting with http) and the file is
                                // missing. The model's own property is overwritten.
                                imgMessage.ThumbnailImagePath = "pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/NotFindImage.png";
                            }

                            try
                            {
                                // Tag carries the original image path, which
                                // ImgCtrl_MouseLeftButtonUp reads on click. If the thumbnail fails
                                // to load, the error is only logged and the part is left out.
                                Image imgCtrl = new Image()
                                {
                                    MaxWidth = 250,
                                    MaxHeight = 300,
                                    Stretch = Stretch.Uniform,
                                    Source = new BitmapImage(new Uri(imgMessage.ThumbnailImagePath)),
                                    Cursor = Cursors.Hand,
                                    Tag = imgMessage.ImagePath
                                };

                                imgCtrl.MouseLeftButtonUp += ImgCtrl_MouseLeftButtonUp;

                                messageElements.Add(imgCtrl);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Error(ex.Message);
                            }

                            break;
                        case Domain.ConversationInfoModels.LongImgExpressionMessage longImgMessage:

                            // A long-image part whose file is missing adds nothing.
                            if (!File.Exists(longImgMessage.ImgPath))
                            {
                                break;
                            }

                            // The ScrollViewer found under this control is handed to the element
                            // as JudgmentParent. Width is set only when the message supplies one.
                            ScrollViewer _parentScrollViewer = this.FindChildren<ScrollViewer>();
                            var longImgCtrl = new LongImageExpression() { ImageFullPath = longImgMessage.ImgPath, JudgmentParent = _parentScrollViewer, FrameSec = 30 };
                            if (longImgMessage.ImageWidth.HasValue)
                            {
                                longImgCtrl.Width = longImgMessage.ImageWidth.Value;
                            }

                            messageElements.Add(longImgCtrl);
                            break;

                        case Domain.ConversationInfoModels.VideoMessage videoMessage:

                            // Unlike images, an http path is not exempted here, so any path that
                            // is not an existing file gets the default video image.
                            if (string.IsNullOrWhiteSpace(videoMessage.ThumbnailImagePath) || !File.Exists(videoMessage.ThumbnailImagePath))
                            {
                                videoMessage.ThumbnailImagePath = "pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/DefaultVideoImg.png";
                            }


                            // Tag carries the video path that VideoCtr_Play checks and forwards.
                            VideoControl videoCtr = new VideoControl() { ImageSource = new BitmapImage(new Uri(videoMessage.ThumbnailImagePath)), Tag = videoMessage.VideoPath };
                            videoCtr.Play += VideoCtr_Play;
                            messageElements.Add(videoCtr);
                            break;

                        case Domain.ConversationInfoModels.AudioMessage audioMessage:

                            // TextTransfer routes the control's text conversion through
                            // SilkParse.Instance.Transfer2Text, and VoiceCtrl_Click handles
                            // playback.
                            VoiceControl voiceCtrl = new VoiceControl() { MinWidth = 60, Length = "120" };
                            voiceCtrl.VoicePath = audioMessage.AudioPath;

                            voiceCtrl.ShowType = VoiceShowType.None;
                            voiceCtrl.TextTransfer = (txt) =>
                            {
                                return SilkParse.Instance.Transfer2Text(txt);
                            };
                            //关联点击播放事件
                            voiceCtrl.Click += VoiceCtrl_Click;
                            messageElements.Add(voiceCtrl);
                            break;
                        case Domain.ConversationInfoModels.URLMessage urlMessage:

                            // The underline is removed. Tag holds the URL that Hlink_Click
                            // validates before opening.
                            Hyperlink urlCtrol = new Hyperlink() { Foreground = new SolidColorBrush(Color.FromArgb(255, 179, 242, 255)), Tag = urlMessage.URL };
                            urlCtrol.TextDecorations.Clear();
                            Run urlRun = new Run() { Text = urlMessage.URLShowName };
                            urlCtrol.Inlines.Add(urlRun);
                            urlCtrol.Click += Hlink_Click;

                            messageElements.Add(urlCtrol);
                            break;
                        case Domain.ConversationInfoModels.FileTransferMessage transMessage:

                            // Path.GetExtension includes the leading dot, and the switch below is
                            // case-sensitive, so "report.TXT" gets the default icon. A path with
                            // no extension also gets the default.
                            string extension = Path.GetExtension(transMessage.FilePath);
                            // Tag keeps the file path, and a click opens the folder that contains
                            // that file.
                            var transferCtrl = new FileTransferControl() { Title = transMessage.ShowName, Length = transMessage.FileLength.ToString(), Tag = transMessage.FilePath };
                            transferCtrl.Click += FileTranctrl_Click;

                            #region 不同扩展名加载不同图标
                            if (string.IsNullOrWhiteSpace(extension))
                            {
                                transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_default.png"));
                            }
                            else
                            {
                                switch (extension)
                                {
                                    case ".txt": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_txt.png")); break;
                                    case ".ppt": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_PPT.png")); break;
                                    case ".log": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_log.png")); break;
                                    case ".xls":
                                    case ".xlsx": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_Excel.png")); break;
                                    case ".rar": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_rar.png")); break;
                                    case ".zip": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_txt.png")); break;
                                    case ".pdf": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_pdf.png")); break;
                                    case ".avi": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_avi.png")); break;
                                    case ".dll": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_dll.png")); break;
                                    case ".exe": transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_exe.png")); break;
                                    default: transferCtrl.FileTypeImage = new BitmapImage(new Uri("pack://application:,,,/DORREVEX.DF.Presentation.Resources;component/Image/Trans_default.png")); break;
                                }
                            }

                            #endregion

                            messageElements.Add(transferCtrl);
                            break;
                        case Domain.ConversationInfoModels.MapMessage mapMessage:

                            TextBlock addressCtrl = new TextBlock() { TextAlignment = TextAlignment.Center, Visibility = Visibility.Visible, VerticalAlignment = VerticalAlignment.Center, Height = 15 };

                            // The shown text is "[DisplayName]Location". A click sends Location as
                            // the viewer path, with the fixed extension ".map".
                            Hyperlink mapctrol = new Hyperlink()
                            {
                                Foreground = new SolidColorBrush(Color.FromArgb(255, 179, 242, 255))
                            };
                            mapctrol.TextDecorations.Clear();
                            Run mapRun = new Run() { Text = "[" + mapMessage.DisplayName + "]" + mapMessage.Location };
                            mapctrol.Inlines.Add(mapRun);
                            addressCtrl.Inlines.Add(mapctrol);
                            mapctrol.Click += (object sender, RoutedEventArgs e) =>
                            {
                                FileViewerMessage mp = new FileViewerMessage();
                                mp.Type = FileViewerArgsType.File;
                                mp.Path = mapMessage.Location;
                                mp.Behavior = FileViewerMessageBehavior.ShowSingle;
                                mp.Extension = ".map";
                                Messenger.Default.Send<FileViewerMessage>(mp);
                            };
                            messageElements.Add(addressCtrl);

                            break;
                            #endregion

                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex.Message, ex);
                    continue;
                }
            }

            #endregion

            // Any count other than one goes through the flow-document layout, including zero when
            // every part failed or was skipped.
            if (messageElements.Count != 1)
            {
                // NaN page sizes let the document size itself to its content rather than to a
                // fixed page.
                FlowDocument document = new FlowDocument() { Style = null, ColumnWidth = 100, PageWidth = double.NaN, PageHeight = double.NaN, FontSize = 13 };
                FlowDocumentScrollViewer documentViewer = new FlowDocumentScrollViewer()
                {
                    Width = double.NaN,
                    FontSize = 13,
                    Style = null,
                    BorderBrush = null,
                    BorderThickness = new Thickness(0),
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Hidden,
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 179, 242, 255))
                };
                documentViewer.Document = document;
                documentViewer.SizeChanged += RichTextBox_SizeChanged;
                richCtrl.Content = documentViewer;

                // A two-way binding to richCtrl.Background, so every part and the viewer share the
                // bubble's background.
                Binding bindBackground = new Binding() { Path = new PropertyPath("Background"), Source = richCtrl, Mode = BindingMode.TwoWay };
                Paragraph parag = new Paragraph();
                InlineUIContainer tempInlinUI = null;
                document.Blocks.Add(parag);
                double tempwidth = 0.0;

                // Images and file transfers leave the paragraph and become their own bubbles,
                // copying this record's direction and avatar. Inline parts join the paragraph
                // directly. Other UI elements are wrapped in InlineUIContainer, and their Width is
                // summed for the viewer's width.
                messageElements.ForEach(element =>
                {
                    var elementControl = element as Control;
                    if (elementControl != null)
                    {
                        elementControl.SetBinding(Control.BackgroundProperty, bindBackground);
                    }

                    //图片和文件单独成一条消息
                    if (element is Image || element is FileTransferControl)
                    {
                        ConversationCtrol singleCtrl = new ConversationCtrol() { Content = element };
                        singleCtrl.DirectionValue = ctr.DirectionValue;
                        singleCtrl.Avatar = ctr.Avatar;
                        resultControlList.Add(singleCtrl);
                        return;
                    }

                    if (element is Inline)
                    {
                        parag.Inlines.Add(element as Inline);
                        return;
                    }

                    if (element is UIElement)
                    {
                        var frameworkElement = element as FrameworkElement;
                        if (frameworkElement != null)
                        {
                            tempwidth += frameworkElement.Width;
                        }
                        tempInlinUI = new InlineUIContainer();
                        tempInlinUI.Child = element as UIElement;
                        parag.Inlines.Add(tempInlinUI);
                    }
                });

                documentViewer.SetBinding(Control.BackgroundProperty, bindBackground);
                // The viewer width is the formatted text width plus the summed element widths plus
                // 30. For example, text 120 wide and one element 60 wide give 210.
                documentViewer.Width = FlowDocumentExtensions.GetFormattedText(documentViewer.Document).WidthIncludingTrailingWhitespace + tempwidth + 30;
            }
            else
            {
                // A single part is shown directly, without a flow document.
                var nextone = messageElements.First();
                Binding bindBackground = new Binding() { Path = new PropertyPath("Background"), Source = richCtrl, Mode = BindingMode.TwoWay };
                
                // Image and FileTransferControl are UIElements too, so a lone image or file stays
                // inside the main bubble instead of being split out.
                if (nextone is UIElement)
                {
                    // Only Control parts get the 800 MaxWidth and the background binding. An Image
                    // is a FrameworkElement, not a Control, so it is placed as is.
                    var tempUIElement = nextone as Control;
                    if (tempUIElement != null)
                    {
                        tempUIElement.MaxWidth = 800;
                        tempUIElement.SetBinding(Control.BackgroundProperty, bindBackground);
                    }
                    richCtrl.Content = nextone;
                }
                else if (nextone is Run)
                {
                    // A lone text part becomes a read-only, borderless, wrapping TextBox capped at
                    // 800 wide, which keeps its text selectable.
                    TextBox txtCtrta = new TextBox() { VerticalAlignment = VerticalAlignment.Center, IsReadOnly = true, Foreground = new SolidColorBrush(Color.FromArgb(255, 156, 220, 254)), FontSize = 14, BorderThickness = new Thickness(0), Text = (nextone as Run).Text, TextWrapping = TextWrapping.Wrap, MinHeight = 20, Padding = new Thickness(0),MaxWidth=800 };
                    txtCtrta.SetBinding(TextBox.BackgroundProperty, bindBackground);
                    richCtrl.Content = txtCtrta;
                }
                else if (nextone is Hyperlink)
                {
                    // A lone hyperlink is hosted in a centred TextBlock 15 high, the same layout
                    // used for map links.
                    TextBlock addressCtrl = new TextBlock() { TextAlignment = TextAlignment.Center, Visibility = Visibility.Visible, VerticalAlignment = VerticalAlignment.Center, Height = 15 };
                    addressCtrl.Inlines.Add(nextone as Hyperlink);
                    richCtrl.Content = addressCtrl;
                }
                else
                {
                    richCtrl.Content = nextone;
                }
            }
            // The first dated record after a source change always gets a stamp. A record with no
            // date leaves the flag set, so the stamp moves to the next dated record.
            if (isFirstMessage)
            {
                if (conversationObj.Date != null)
                {
                    lastDateTime = conversationObj.Date.Value;

                    resultControlList.Add(AddDateTimeControl(conversationObj));

                    isFirstMessage = false;
                }
            }
            else
            {
                if (conversationObj.Date != null)
                {
                    // The gap is measured from the last stamp, in either direction. With a stamp
                    // at 10:00, records at 10:30 and 10:50 get none, while one at 11:05 gets a
                    // stamp and becomes the new reference.
                    if (Math.Abs((conversationObj.Date.Value - lastDateTime).TotalHours) >= 1)
                    {
                        resultControlList.Add(AddDateTimeControl(conversationObj));
                        lastDateTime = conversationObj.Date.Value;
                    }
                }
            }
           
           // The main bubble goes last, after any split-out bubbles and any stamp.
           resultControlList.Add(ctr);
            return resultControlList;
        }

        private void RichTextBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        #region MessageBody事件 
        /// <summary>
        /// 文件单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTranctrl_Click(object sender, RoutedEventArgs e)
        {
            // Opens the folder containing the file, not the file itself. Nothing happens when the
            // Tag is empty or the file is missing.
            string filepath = null;
            FileTransferControl _this = sender as FileTransferControl;
            if (_this == null) return;
            if (_this.Tag != null)
            {
                filepath = _this.Tag.ToString();
            }
            if (string.IsNullOrWhiteSpace(filepath)) return;

            if (!File.Exists(filepath)) return;
            FileInfo file = new FileInfo(filepath);
            Shell.Open(file.Directory.FullName);
        }
        /// <summary>
        /// 链接单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink _this = sender as Hyperlink;
            if (_this == null) return;
            string url = _this.Tag?.ToString();
            if (url == null) return;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Uri.TryCreate("http://" + url, UriKind.Absolute, out uri);
            }
            if (uri == null || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return;
            Shell.Open(uri.AbsoluteUri);

        }
        /// <summary>
        /// 视频播放event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoCtr_Play(object sender, RoutedEventArgs e)
        {
            string filepath = null;
            try
            {
                VideoControl _this = sender as VideoControl;
                if (_this == null) return;

                // A blank or missing path shows a localized error box instead of opening the
                // viewer. Any exception is logged and reported as a playback failure.
                filepath = _this.Tag.ToString();

                if (string.IsNullOrWhiteSpace(filepath) || !File.Exists(filepath))
                {
                    DorrevexMessageBox.ShowError(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MeiYouZhaoDaoShiPinWenJian_00200"), true);
                    return;
                }

                // The viewer request carries the path, its extension and a FileX for the same
                // path, and is broadcast through the default messenger.
                FileViewerMessage mp = new FileViewerMessage();
                mp.Type = FileViewerArgsType.File;
                mp.Path = filepath;
                mp.Extension = Path.GetExtension(filepath);
                mp.Behavior = FileViewerMessageBehavior.ShowSingle;
                mp.FileX = new FileX() { FullPath = filepath };

                Messenger.Default.Send<FileViewerMessage>(mp);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message, ex);
                DorrevexMessageBox.ShowError(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ShiPinBoFangShiBai_00201"), true);
            }


        }
        /// <summary>
        /// 音频播放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VoiceCtrl_Click(object sender, RoutedEventArgs e)
        {
            VoiceControl _this = sender as VoiceControl;
            this.lastVoiceControl = _this;
            if (_this == null) return;

            if (_this.VoicePath == null) return;

            string playPath = _this.VoicePath;

            // A click while beginPlay is set acts as a stop: the current player is disposed and
            // nothing new starts.
            if (_this.beginPlay)
            {
                if (this.player != null)
                {
                    this.player.Dispose();
                    this.player = null;
                }
                return;
            }

            //VLC转码
            try
            {
                // The VLC library is loaded from the application's base directory once and then
                // reused.
                if (m_Library == null)
                {
                    m_Library = LibVLCLibrary.Load(AppDomain.CurrentDomain.BaseDirectory);
                }

                // Any previous player is disposed before the new one is created, so at most one
                // voice plays at a time.
                if (this.player != null)
                {
                    this.player.Dispose();
                    this.player = null;
                }

                this.player = new MediaPlayer(m_Library);

                this.player.Event += Player_Event;
                if (this.player.State == MediaPlayerState.Playing || this.player.State == MediaPlayerState.Paused)
                {
                    this.player.Stop();
                }
                // The audio path goes through SilkParse.Instance.Parse, and the returned string
                // becomes the player's location URI.
                this.player.Location = new Uri(SilkParse.Instance.Parse(playPath));

                this.player.Volume = 100;
                this.player.Play();

            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message, ex);
                DorrevexMessageBox.ShowError(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_YinPinBoFangShiBai_00202"), true);

            }
        }

        private void Player_Event(object sender, MediaPlayerEventArgs e)
        {
            // On Stopped or EndReached, the last clicked voice control is told it completed and
            // the player is disposed. All other events are ignored.
            if (e.Event == MediaPlayerEvent.Stopped || e.Event == MediaPlayerEvent.EndReached)
            {
                if (this.lastVoiceControl != null)
                {
                    this.lastVoiceControl.Completed();
                }
                if (this.player != null)
                {
                    player.Dispose();
                }
            }
        }

        /// <summary>
        /// 图片打开单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgCtrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The Tag holds the original image path set in HandleMessage. A blank tag or a missing
            // file does nothing.
            Image imgCtrl = sender as Image;
            if (imgCtrl == null || imgCtrl.Tag == null || string.IsNullOrWhiteSpace(imgCtrl.Tag.ToString())) return;

            //加载原图
            string filepath = imgCtrl.Tag.ToString();
            if (!File.Exists(filepath)) return;
            // The request is tagged with the forensics-results module token and the extension of
            // the tag path, then broadcast through the messenger.
            FileViewerMessage imgmP = new FileViewerMessage();
            imgmP.Type = FileViewerArgsType.File;
            imgmP.Path = filepath;
            imgmP.ModuleToken = ModuleLinkedToken.ForensicsResults;
            if (sender is Image)
            {

                string tag = ((sender as Image).Tag).ToString();

                imgmP.Extension = Path.GetExtension(tag);
            }
            imgmP.Behavior = FileViewerMessageBehavior.ShowSingle;
            

            imgmP.FileX = new FileX() { FullPath = imgCtrl.Tag.ToString() };

            Messenger.Default.Send<FileViewerMessage>(imgmP);
        }

        #endregion

        /// <summary>
        /// 添加时间戳
        /// </summary>
        /// <param name="tempData"></param>
        /// <returns></returns>
        private UIElement AddDateTimeControl(IConversation tempData)
        {
            // Formats the record's date as year-month-day with 24-hour time. Callers pass only
            // records with a date, since Value requires one.
            // ConversationModeContainer.SetHAlignment centres the stamp within the container.
            TextBlock timeBlock = new TextBlock() { TextAlignment = TextAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            timeBlock.Text = tempData.Date.Value.ToString("yyyy-MM-dd HH:mm:ss");
            timeBlock.FontSize = 12;
            timeBlock.Height = 20;
            timeBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 99, 115, 138));
            ConversationModeContainer.SetHAlignment(timeBlock, System.Windows.HorizontalAlignment.Center);
            return timeBlock;
        }

        #endregion

        #region 新代码处理
        #region 依赖属性
        /// <summary>
        /// 数据源依赖属性
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoForensicsManagerConversationModel), new UIPropertyMetadata(null, ItemsSourceChanged, CoerceItemsSourceProperty));

        /// <summary>
        /// GridView列的数据集合
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(AutoForensicsManagerConversationModel), new UIPropertyMetadata(null));

        /// <summary>
        /// Clears the container when the source object changes. Then, for a non-null source, it
        /// resets the time-stamp tracking, sets the item total and resets the container.
        /// </summary>
        private static void ItemsSourceChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            AutoForensicsManagerConversationModel _this = s as AutoForensicsManagerConversationModel;
            if (_this == null) return;
            if (e.NewValue != e.OldValue)
            {
                _this.container.Children.Clear();
            }

            IEnumerable allSource = e.NewValue as IEnumerable;
            if (allSource == null) return;

            isFirstMessage = true;

            // Count enumerates the whole source once to give the container its total.
            int totalcont = (allSource as IEnumerable<object>).Count();
            _this.container.TotalCount = totalcont; 

            _this.container.Reset();
        }
        /// <summary>
        /// Coercion keeps the source only when its first item implements IConversation. Null, an
        /// empty sequence or another item type becomes null, so ItemsSourceChanged only clears.
        /// Only the first item is checked.
        /// </summary>
        private static object CoerceItemsSourceProperty(DependencyObject s, object e)
        {
            IEnumerable items = e as IEnumerable;
            if (items == null) return null;
            var runtimeType = items.FindFirst() == null ? null : items.FindFirst().GetType();
            if (runtimeType == null)
            {
                return null;
            }
            if (!typeof(IConversation).IsAssignableFrom(runtimeType))
            {
                return null;
            }
            return items;
        }
        #endregion
        #endregion
    }

}
