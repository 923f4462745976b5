using System.IO;
using System.Text;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Asks the file viewer to show a file, a buffer or a stream.
    /// </summary>
    public class FileViewerMessage
    {
        public FileViewerArgsType Type { get; set; }

        public FileViewerMessageBehavior Behavior { get; set; }

        public string Path { get; set; }

        public string DisplayPath { get; set; }

        public string Extension { get; set; }

        public string WorkSpace { get; set; }

        public string ModuleToken { get; set; }

        public FileX FileX { get; set; }

        public byte[] Buffer { get; set; }

        public Stream Stream { get; set; }

        public Encoding Encoding { get; set; }

        public string HighlightText { get; set; }

        public long HighlightOffset { get; set; }

        public long HighlightLength { get; set; }

        public DorrevexHighlightMode HighlightMode { get; set; }
    }
}

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// Members take implicit ordinal values, so inserting or reordering one shifts every later
    /// value, including those of the distinct Stream and STREAM. Keep the order wherever the values
    /// are stored or passed as numbers.
    /// </summary>
    public enum FileViewerArgsType
    {
        None,
        Default,
        Normal,
        File,
        Path,
        DisplayFile,
        DisplayPath,
        Dypath,
        Buffer,
        Stream,
        STREAM,
        BytesStream,
        RESOURCE,
        Icon,
        Bookmark,
        RawScan,
        DataBlockPreview,
        DataStreamPreview,
        UnLoaded
    }

    public enum FileViewerMessageBehavior
    {
        ShowSingle,
        Clear,
        OpenWithWindowsPhotosService
    }

    public enum DorrevexHighlightMode
    {
        Offset
    }
}
