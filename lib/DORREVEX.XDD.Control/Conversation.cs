using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// One chat bubble: avatar, name and content, on the left or (DirectionValue Right) the right side.
    /// </summary>
    public class ConversationCtrol : ContentControl
    {
        public static readonly DependencyProperty AvatarProperty = DependencyProperty.Register("Avatar", typeof(ImageSource), typeof(ConversationCtrol));

        public static readonly DependencyProperty ShowNameProperty = DependencyProperty.Register("ShowName", typeof(string), typeof(ConversationCtrol));

        public static readonly DependencyProperty DirectionValueProperty = DependencyProperty.Register("DirectionValue", typeof(Direction), typeof(ConversationCtrol),
            new PropertyMetadata(Direction.Left, (d, e) => ((ConversationCtrol)d).UpdateSide()));

        private static readonly ControlTemplate BubbleTemplate = (ControlTemplate)XamlReader.Parse(
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'"
            + " xmlns:c='clr-namespace:DORREVEX.XDD.Control;assembly=DORREVEX.XDD.Control' TargetType='c:ConversationCtrol'>"
            + "<DockPanel Margin='4'>"
            + "<Image x:Name='avatar' DockPanel.Dock='Left' Width='36' Height='36' VerticalAlignment='Top' Source='{TemplateBinding Avatar}'/>"
            + "<StackPanel x:Name='body' Margin='6,0' HorizontalAlignment='Left'>"
            + "<TextBlock x:Name='name' Text='{TemplateBinding ShowName}' Foreground='Gray'/><ContentPresenter/></StackPanel></DockPanel>"
            + "<ControlTemplate.Triggers><Trigger Property='DirectionValue' Value='Right'>"
            + "<Setter TargetName='avatar' Property='DockPanel.Dock' Value='Right'/>"
            + "<Setter TargetName='body' Property='HorizontalAlignment' Value='Right'/>"
            + "<Setter TargetName='name' Property='HorizontalAlignment' Value='Right'/>"
            + "</Trigger></ControlTemplate.Triggers></ControlTemplate>");

        public ConversationCtrol()
        {
            Template = BubbleTemplate;
            UpdateSide();
        }

        public ImageSource Avatar
        {
            get { return (ImageSource)GetValue(AvatarProperty); }
            set { SetValue(AvatarProperty, value); }
        }

        public string ShowName
        {
            get { return (string)GetValue(ShowNameProperty); }
            set { SetValue(ShowNameProperty, value); }
        }

        public Direction DirectionValue
        {
            get { return (Direction)GetValue(DirectionValueProperty); }
            set { SetValue(DirectionValueProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            UpdateSide();
        }

        /// <summary>
        /// Own messages sit right on a blue bubble, the others' left on a grey one.
        /// </summary>
        private void UpdateSide()
        {
            bool right = DirectionValue == Direction.Right;
            HorizontalAlignment = right ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            if (Content is System.Windows.Controls.Control bubble)
            {
                bubble.Background = new SolidColorBrush(right ? Color.FromRgb(36, 74, 110) : Color.FromRgb(52, 62, 78));
            }
        }
    }

    /// <summary>
    /// The bubble body; its Background is the bubble colour.
    /// </summary>
    public class RichMessageCtrol : UserControl
    {
        public RichMessageCtrol()
        {
            Padding = new Thickness(8, 4, 8, 4);
        }
    }

    /// <summary>
    /// A sent file: type icon, name and length; Click when it is clicked.
    /// </summary>
    public class FileTransferControl : UserControl
    {
        private readonly Image _Icon = new Image { Width = 32, Height = 32 };
        private readonly TextBlock _Title = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock _Length = new TextBlock { Foreground = Brushes.Gray };

        public FileTransferControl()
        {
            var text = new StackPanel { Margin = new Thickness(6, 0, 0, 0), Children = { _Title, _Length } };
            var button = new Button { Background = Brushes.Transparent, BorderThickness = new Thickness(0), Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { _Icon, text } } };
            button.Click += (s, e) => Click?.Invoke(this, e);
            Content = button;
        }

        public event RoutedEventHandler Click;

        public string Title
        {
            get { return _Title.Text; }
            set { _Title.Text = value; }
        }

        public string Length
        {
            get { return _Length.Text; }
            set { _Length.Text = value; }
        }

        public ImageSource FileTypeImage
        {
            get { return _Icon.Source; }
            set { _Icon.Source = value; }
        }
    }

    /// <summary>
    /// A video thumbnail with a play mark; Play when it is clicked.
    /// </summary>
    public class VideoControl : UserControl
    {
        private readonly Image _Image = new Image { MaxWidth = 250, MaxHeight = 300, Stretch = Stretch.Uniform };

        public VideoControl()
        {
            var mark = new TextBlock { Text = "\u25B6", FontSize = 32, Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            var button = new Button { Background = Brushes.Transparent, BorderThickness = new Thickness(0), Content = new Grid { Children = { _Image, mark } } };
            button.Click += (s, e) => Play?.Invoke(this, e);
            Content = button;
        }

        public event RoutedEventHandler Play;

        public ImageSource ImageSource
        {
            get { return _Image.Source; }
            set { _Image.Source = value; }
        }
    }

    /// <summary>
    /// An animated sticker (a tall image of square frames), played while in view of JudgmentParent.
    /// </summary>
    public class LongImageExpression : UserControl
    {
        private readonly Image _Image = new Image { Stretch = Stretch.Uniform, VerticalAlignment = VerticalAlignment.Top };
        private readonly TranslateTransform _Shift = new TranslateTransform();
        private readonly DispatcherTimer _Timer = new DispatcherTimer();
        private int _Frame;
        private int _FrameCount;

        public LongImageExpression()
        {
            _Image.RenderTransform = _Shift;
            Content = new Canvas { ClipToBounds = true, Children = { _Image } };
            _Timer.Tick += (s, e) => NextFrame();
            Loaded += (s, e) => Start();
            Unloaded += (s, e) => _Timer.Stop();
        }

        public string ImageFullPath { get; set; }

        /// <summary>
        /// The scroll viewer that decides whether the sticker is in view.
        /// </summary>
        public ScrollViewer JudgmentParent { get; set; }

        public int FrameSec { get; set; } = 30;

        private void Start()
        {
            var bitmap = new BitmapImage(new Uri(ImageFullPath));
            if (double.IsNaN(Width))
            {
                Width = bitmap.PixelWidth;
            }
            _Image.Source = bitmap;
            _Image.Width = Width;
            Height = Width;
            _FrameCount = Math.Max(1, bitmap.PixelHeight / Math.Max(1, bitmap.PixelWidth));
            _Timer.Interval = TimeSpan.FromMilliseconds(1000.0 / Math.Max(1, FrameSec));
            _Timer.Start();
        }

        private void NextFrame()
        {
            if (JudgmentParent != null && !IsInView())
            {
                return;
            }
            _Frame = (_Frame + 1) % _FrameCount;
            _Shift.Y = -_Frame * Height;
        }

        private bool IsInView()
        {
            if (!JudgmentParent.IsAncestorOf(this))
            {
                return false;
            }
            var bounds = TransformToAncestor(JudgmentParent).TransformBounds(new Rect(RenderSize));
            return bounds.IntersectsWith(new Rect(0, 0, JudgmentParent.ViewportWidth, JudgmentParent.ViewportHeight));
        }
    }

    public enum VoiceShowType
    {
        None
    }
}
