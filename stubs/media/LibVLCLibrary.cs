// Stand-in for the LibVLC native player library: MediaPlayer plays through WPF's own MediaPlayer, so there is nothing to load.
namespace DORREVEX.XDD.Control.MultiMedia
{
    public class LibVLCLibrary
    {
        /// <summary>
        /// The library in the given folder.
        /// </summary>
        public static LibVLCLibrary Load(string directory)
        {
            return new LibVLCLibrary();
        }
    }
}
