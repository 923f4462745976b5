using System.Collections.Generic;
using System.IO;
using MimeKit;

namespace DORREVEX.DF.Utility
{
    // Records of extracted data (mail, browser, notes, print jobs) that the forensics results show.

    public class BrowserHistory
    {
        public string Name { get; set; }

        public string Url { get; set; }
    }

    public class DataFiles
    {
        public string DataPath { get; set; }
    }

    public class PicInfo
    {
        public string FullPath { get; set; }
    }

    public class EmfEntity
    {
        public string SavedPathName { get; set; }
    }

    public class PrintEmfInfo
    {
        public string EmfSavePath { get; set; }
    }

    public class MailMasterEmailInfo
    {
        public string Content { get; set; }
    }

    public class YoudaoNoteInfo
    {
        public string Data { get; set; }
    }

    public class MacMailInfo
    {
        public MimeMessage MacMessage { get; set; }
    }

    public class ThunderbirdInfo
    {
        public MimeMessage ThunderMessage { get; set; }
    }

    public class FoxMailInfoForMac
    {
        public string FileSource { get; set; }
    }

    /// <summary>Where a mail body lies in its file, from StartOffset through EndOffset.</summary>
    public class BodyPosition
    {
        public int StartOffset { get; set; }

        public int EndOffset { get; set; }
    }

    public class FoxMailInfo
    {
        public string FileSource { get; set; }

        public BodyPosition BodyPostion { get; set; }

        public string Coding { get; set; }
    }

    public class EMessageInfo
    {
        public string Body { get; set; }

        public Stream HtmlBodyStream { get; set; }

        public bool HasBody => !string.IsNullOrEmpty(Body);

        public bool HasHtmlBody => HtmlBodyStream != null;
    }

    /// <summary>A MIME entity: a part with its decoded content, or a container of entities.</summary>
    public class ExtMail
    {
        public MemoryStream ContentStream { get; set; }

        public List<ExtMail> Entities { get; } = new List<ExtMail>();
    }
}
