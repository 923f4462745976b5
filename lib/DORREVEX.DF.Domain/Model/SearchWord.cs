using System.Collections.Generic;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// A keyword (or a folder of keywords) of the case's keyword library.
    /// </summary>
    public class SearchWord : DFTreeNode
    {
        public string Key { get; set; }

        public string Remark { get; set; }

        public bool IsContainer { get; set; }

        public bool IsIngoreCase { get; set; }

        public bool IsRegularExp { get; set; }

        public string[] Encodings { get; set; }

        public override string NodeText
        {
            get { return base.NodeText ?? Key; }
            set { base.NodeText = value; }
        }
    }

    /// <summary>
    /// A hit of a keyword search.
    /// </summary>
    public class SearchResult : DFTreeNode
    {
        [Display(ColumnIndex = 1, Width = 150)]
        public string Word { get; set; }

        [Display(ColumnIndex = 3, Width = 100)]
        public long Offset { get; set; }

        [Display(ColumnIndex = 2, Width = 400)]
        public string FileFullPath { get; set; }

        public string SourcePath { get; set; }

        public FileX RelateFilex { get; set; }
    }
}
