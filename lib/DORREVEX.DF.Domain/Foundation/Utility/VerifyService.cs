using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Utility;

namespace DORREVEX.DF.Utility
{
    /// <summary>Hash of a file (MD5, SHA1 or SHA256) as upper-case hex.</summary>
    public class VerifyService
    {
        private readonly EnumVerifyType _Type;

        public VerifyService(EnumVerifyType type)
        {
            _Type = type;
        }

        public string GenerateVerifyCodeByFile(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                byte[] hash = _Type == EnumVerifyType.MD5 ? MD5.HashData(stream)
                    : _Type == EnumVerifyType.SHA1 ? SHA1.HashData(stream)
                    : SHA256.HashData(stream);
                return Convert.ToHexString(hash);
            }
        }
    }

    /// <summary>The HTML log of an export of files.</summary>
    public class FileExportReport
    {
        /// <summary>
        /// Writes FileExportLog.html into the folder: the rows given (an open div and table) closed and
        /// wrapped in a page.
        /// </summary>
        public void FileExportReportExport(string folder, StringBuilder rows)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "FileExportLog.html"),
                "<html><head><meta charset=\"utf-8\"/><style>table.gridtable{border-collapse:collapse}"
                + "table.gridtable th,table.gridtable td{border:1px solid #999;padding:4px}</style></head><body>"
                + rows + "</table></div></body></html>", Encoding.UTF8);
        }
    }
}
