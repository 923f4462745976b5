/*
 * Stores per-device settings as one pipe-separated UTF-8 line. Save writes Key, BeginTime,
 * MirrorPath, MirrorType, VerifyType, IsCopyFill, CopyChar and TargetKey in that order, and Load
 * reads them back by the same positions. GetKey builds a semicolon-joined key from a DeviceInfo,
 * and Delete removes a saved file.
 */
using System;
using System.IO;
using System.Text;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Presentation.Flow;

namespace DORREVEX.DF.Presentation.Flow
{
    public class DeviceManagerInfo
    {
        public string Key { get; set; }
        public string BeginTime { get; set; }
        public string MirrorPath { get; set; }
        public string VerifyType { get; set; }
        public string MirrorType { get; set; }
        public string IsCopyFill { get; set; }
        public string CopyChar { get; set; }
        public string TargetKey { get; set; }
        public static DeviceManagerInfo Load(string path)
        {
            // A missing file yields null rather than an empty object, so callers must check the
            // result.
            if (!File.Exists(path))
                return null;
            StreamReader sr = new StreamReader(path, Encoding.UTF8);
            try
            {
                string line = sr.ReadToEnd();
                // Fields are matched by position, so a value containing '|' would shift every
                // later field. When the line has fewer fields, the missing trailing properties
                // stay null: "K|T" sets Key to "K" and BeginTime to "T", and leaves the rest null.
                string[] fields = line.Split('|');
                DeviceManagerInfo info = new DeviceManagerInfo();
                if (fields.Length > 0)
                    info.Key = fields[0];
                if (fields.Length > 1)
                    info.BeginTime = fields[1];
                if (fields.Length > 2)
                    info.MirrorPath = fields[2];
                if (fields.Length > 3)
                    info.MirrorType = fields[3];
                if (fields.Length > 4)
                    info.VerifyType = fields[4];
                if (fields.Length > 5)
                    info.IsCopyFill = fields[5];
                if (fields.Length > 6)
                    info.CopyChar = fields[6];
                if (fields.Length > 7)
                    info.TargetKey = fields[7];
                return info;
            }
            finally
            {
                if (sr != null)
                    sr.Dispose();
            }
        }
        public void Save(string path)
        {
            // FileMode.Create replaces any existing file, so the previous contents are discarded.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                // Null properties concatenate as empty strings, so after a save and load they come
                // back as "" instead of null.
                string line = Key + "|" + BeginTime
                    + "|" + MirrorPath + "|" + MirrorType
                    + "|" + VerifyType + "|" + IsCopyFill + "|" + CopyChar + "|" + TargetKey;
                Byte[] buffer = Encoding.UTF8.GetBytes(line);
                fs.Write(buffer, 0, buffer.Length);
            }
        }
        public static string GetKey(DeviceInfo info)
        {
            return info.DeviceType + ";" + info.Discription + ";" + info.FreeSizeDesc + ";" + info.SerialNumber + ";" + info.SizeDesc;
        }

        public static void Delete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and not rethrown, so callers cannot tell whether the file
                // was removed.
                LogHelper.Error(FoundationService.Localization.Language.Get("LANGKEY_ShanChuRiZhiXinXiChuCuo_03175"), ex);
            }
        }
    }
}
