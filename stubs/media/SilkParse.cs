// Stand-in for the SILK voice decoder and speech-to-text engine of chat voice messages: neither is available, so a file is played as it is and yields no text.
namespace DORREVEX.XDD.Control
{
    public class SilkParse
    {
        public static SilkParse Instance { get; } = new SilkParse();

        /// <summary>
        /// A playable file for the voice file: here the file itself.
        /// </summary>
        public string Parse(string path)
        {
            return path;
        }

        /// <summary>
        /// The spoken text of the voice file: none without the engine.
        /// </summary>
        public string Transfer2Text(string path)
        {
            return string.Empty;
        }
    }
}
