using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DORREVEX.XDD.Control.MultiMedia
{
    /// <summary>
    /// A voice message, clicked to play or stop; beginPlay is true while it plays.
    /// </summary>
    public class VoiceControl : UserControl
    {
        private readonly TextBlock _Text = new TextBlock();
        private string _Length;

        public VoiceControl()
        {
            var button = new Button { Background = Brushes.Transparent, BorderThickness = new Thickness(0), Content = _Text, HorizontalContentAlignment = HorizontalAlignment.Left };
            button.Click += (s, e) =>
            {
                Click?.Invoke(this, e);
                beginPlay = !beginPlay;
                UpdateText();
            };
            Content = button;
        }

        public event RoutedEventHandler Click;

        public bool beginPlay { get; private set; }

        /// <summary>
        /// Length in seconds, as shown.
        /// </summary>
        public string Length
        {
            get { return _Length; }
            set
            {
                _Length = value;
                UpdateText();
            }
        }

        public string VoicePath { get; set; }

        public VoiceShowType ShowType { get; set; }

        /// <summary>
        /// Turns the voice file into text.
        /// </summary>
        public Func<string, string> TextTransfer { get; set; }

        /// <summary>
        /// Playback has ended.
        /// </summary>
        public void Completed()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                beginPlay = false;
                UpdateText();
            }));
        }

        private void UpdateText()
        {
            _Text.Text = (beginPlay ? "\u25A0 " : "\u25B6 ") + _Length + "''";
        }
    }

    /// <summary>
    /// Plays an audio file (Location) through WPF's MediaPlayer.
    /// </summary>
    public class MediaPlayer : IDisposable
    {
        private readonly System.Windows.Media.MediaPlayer _Player = new System.Windows.Media.MediaPlayer();

        public MediaPlayer(LibVLCLibrary library)
        {
            _Player.MediaEnded += (s, e) => Finish(MediaPlayerEvent.EndReached);
            _Player.MediaFailed += (s, e) => Finish(MediaPlayerEvent.Stopped);
        }

        public event EventHandler<MediaPlayerEventArgs> Event;

        public Uri Location { get; set; }

        public MediaPlayerState State { get; private set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int Volume
        {
            get { return (int)(_Player.Volume * 100); }
            set { _Player.Volume = value / 100.0; }
        }

        public void Play()
        {
            if (_Player.Source != Location)
            {
                _Player.Open(Location);
            }
            _Player.Play();
            State = MediaPlayerState.Playing;
        }

        public void Stop()
        {
            _Player.Stop();
            Finish(MediaPlayerEvent.Stopped);
        }

        public void Dispose()
        {
            _Player.Close();
        }

        private void Finish(MediaPlayerEvent ending)
        {
            State = MediaPlayerState.Stopped;
            Event?.Invoke(this, new MediaPlayerEventArgs { Event = ending });
        }
    }

    public enum MediaPlayerState
    {
        Stopped,
        Playing,
        Paused
    }

    public enum MediaPlayerEvent
    {
        Stopped,
        EndReached
    }

    public class MediaPlayerEventArgs : EventArgs
    {
        public MediaPlayerEvent Event { get; set; }
    }
}
