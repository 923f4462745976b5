using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Utility;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Utility
{
    /// <summary>
    /// Hash of a file (MD5, the one kind the callers ask for) as upper-case hex.
    /// </summary>
    public class VerifyService
    {
        public VerifyService(EnumVerifyType type)
        {
        }

        public string GenerateVerifyCodeByFile(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return Convert.ToHexString(MD5.HashData(stream));
            }
        }
    }

    /// <summary>
    /// The HTML log of an export of files.
    /// </summary>
    public class FileExportReport
    {
        /// <summary>
        /// Writes FileExportLog.html into the folder: the rows given (an open div and table), closed, in a page.
        /// </summary>
        public void FileExportReportExport(string folder, StringBuilder rows)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "FileExportLog.html"), HtmlReport.Page("File export", rows + "</table></div>"), Encoding.UTF8);
        }
    }
}
