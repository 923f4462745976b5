using System.Collections.Generic;
using System.IO;
using DORREVEX.DF.Domain;
using MimeKit;

namespace DORREVEX.DF.Utility
{
    // Records of extracted data (mail, browser, notes, print jobs) that the forensics results show:
    // nodes of the result tree, so that the results grid previews them through ModelInfoCommand.

    public class BrowserHistory : DFTreeNode
    {
        public string Name { get; set; }

        public string Url { get; set; }
    }

    public class DataFiles : DFTreeNode
    {
        public string DataPath { get; set; }
    }

    public class PicInfo : DFTreeNode
    {
        public string FullPath { get; set; }
    }

    public class EmfEntity : DFTreeNode
    {
        public string SavedPathName { get; set; }
    }

    public class PrintEmfInfo : DFTreeNode
    {
        public string EmfSavePath { get; set; }
    }

    public class MailMasterEmailInfo : DFTreeNode
    {
        public string Content { get; set; }
    }

    public class YoudaoNoteInfo : DFTreeNode
    {
        public string Data { get; set; }
    }

    public class MacMailInfo : DFTreeNode
    {
        public MimeMessage MacMessage { get; set; }
    }

    public class ThunderbirdInfo : DFTreeNode
    {
        public MimeMessage ThunderMessage { get; set; }
    }

    public class FoxMailInfoForMac : DFTreeNode
    {
        public string FileSource { get; set; }
    }

    /// <summary>
    /// Where a mail body lies in its file, from StartOffset through EndOffset.
    /// </summary>
    public class BodyPosition
    {
        public int StartOffset { get; set; }

        public int EndOffset { get; set; }
    }

    public class FoxMailInfo : DFTreeNode
    {
        public string FileSource { get; set; }

        public BodyPosition BodyPostion { get; set; }

        public string Coding { get; set; }
    }

    public class EMessageInfo : DFTreeNode
    {
        public string Body { get; set; }

        public Stream HtmlBodyStream { get; set; }

        public bool HasBody => !string.IsNullOrEmpty(Body);

        public bool HasHtmlBody => HtmlBodyStream != null;
    }

    /// <summary>
    /// A MIME entity: a part with its decoded content, or a container of entities.
    /// </summary>
    public class ExtMail
    {
        public MemoryStream ContentStream { get; set; }

        public List<ExtMail> Entities { get; } = new List<ExtMail>();
    }
}
