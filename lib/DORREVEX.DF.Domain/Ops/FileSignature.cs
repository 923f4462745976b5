using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// File kinds known by their leading bytes, and the class (Image, Document...) of an extension.
    /// </summary>
    internal static class FileSignature
    {
        /// <summary>
        /// Detect takes the first entry that matches, so keep an entry ahead of any shorter one
        /// whose bytes it begins with. Offset is where Magic must start in the file. Offset plus
        /// Magic length must be at most 16, the number of bytes read, or the entry never matches;
        /// the offset-4 entry ends at byte 8.
        /// </summary>
        private static readonly (int Offset, byte[] Magic, string[] Extensions)[] _Signatures =
        {
            S(0, "FFD8FF", "jpg jpeg jpe"),
            S(0, "89504E470D0A1A0A", "png"),
            S(0, "47494638", "gif"),
            S(0, "424D", "bmp"),
            S(0, "49492A00", "tif tiff"),
            S(0, "4D4D002A", "tif tiff"),
            S(0, "00000100", "ico"),
            S(0, "38425053", "psd"),
            S(0, "25504446", "pdf"),
            S(0, "D0CF11E0A1B11AE1", "doc xls ppt wps et dps msg msi"),
            S(0, "504B0304", "zip docx xlsx pptx odt ods odp jar apk epub"),
            S(0, "526172211A07", "rar"),
            S(0, "377ABCAF271C", "7z"),
            S(0, "1F8B", "gz tgz"),
            S(0, "4D5A", "exe dll sys ocx scr"),
            S(0, "7B5C727466", "rtf"),
            S(0, "494433", "mp3"),
            S(0, "52494646", "wav avi webp"),
            S(0, "4F676753", "ogg"),
            S(0, "664C6143", "flac"),
            S(0, "3026B2758E66CF11", "wmv wma asf"),
            S(0, "1A45DFA3", "mkv webm"),
            S(0, "464C5601", "flv"),
            S(4, "66747970", "mp4 m4a m4v mov 3gp heic"),
            S(0, "53514C69746520666F726D617400", "db sqlite")
        };

        /// <summary>
        /// Each line is "Category: ext ext ...", split at the first colon. Keys have no leading
        /// dot, so ".jpg" gives "Other". An extension listed twice, in any case, makes ToDictionary
        /// throw when the type initializes, and the whole class becomes unusable.
        /// </summary>
        private static readonly Dictionary<string, string> _Categories = new[]
        {
            "Image: jpg jpeg jpe png gif bmp tif tiff ico psd webp heic",
            "Document: doc docx xls xlsx ppt pptx wps et dps pdf rtf txt log csv xml htm html odt ods odp epub msg",
            "Audio: mp3 wav wma flac ogg m4a aac amr",
            "Video: mp4 m4v mov 3gp avi mkv webm wmv asf flv mpg mpeg rmvb",
            "Archive: zip rar 7z gz tgz tar bz2 cab iso jar apk",
            "Program: exe dll sys ocx scr com msi bat cmd",
            "Database: db sqlite mdb accdb"
        }.SelectMany(line => line.Split(':')[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(ext => (ext, line.Split(':')[0])))
         .ToDictionary(p => p.ext, p => p.Item2, StringComparer.OrdinalIgnoreCase);

        private static (int, byte[], string[]) S(int offset, string hex, string extensions)
        {
            // Convert.FromHexString throws on odd length or non-hex characters, which also fails
            // type initialization. Extensions must be separated by single spaces; a double space
            // gives an empty extension.
            return (offset, Convert.FromHexString(hex), extensions.Split(' '));
        }

        /// <summary>
        /// The extensions of the kind that the file's first bytes show, or null when none is known.
        /// </summary>
        public static string[] Detect(string path)
        {
            var head = new byte[16];
            int length;
            using (var stream = File.OpenRead(path))
            {
                // With throwOnEndOfStream false, a short file returns fewer bytes and the rest of
                // head stays zero. Length bounds the match, so a 3-byte file never matches a
                // 4-byte magic against the zero fill.
                length = stream.ReadAtLeast(head, head.Length, false);
            }
            // FirstOrDefault on value tuples gives the default tuple when nothing matches, and its
            // Extensions is null.
            return _Signatures.FirstOrDefault(s => s.Offset + s.Magic.Length <= length
                && head.AsSpan(s.Offset, s.Magic.Length).SequenceEqual(s.Magic)).Extensions;
        }

        /// <summary>
        /// The extensions of each known signature.
        /// </summary>
        public static IEnumerable<string[]> Kinds
        {
            get { return _Signatures.Select(s => s.Extensions); }
        }

        /// <summary>
        /// The class of an extension; "Other" when it is not known.
        /// </summary>
        public static string Category(string extension)
        {
            // A null extension is looked up as empty and gives "Other", because TryGetValue would
            // throw on a null key.
            return _Categories.TryGetValue(extension ?? string.Empty, out string category) ? category : "Other";
        }
    }
}
