// SysStream stands in for the device reader that streams a file out of a disk or image: it reads the FileX's FullPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.DeviceService
{
    public class SysStream : FileStream
    {
        public SysStream(FileX file)
            : base(file.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
        {
        }
    }

    public enum MFLogType
    {
        All,
        Begin,
        ComApi,
        CommonMsg,
        Normal
    }

    /// <summary>A log entry of the hardware duplicator.</summary>
    public class MFDeviceLog
    {
        public MFLogType Type { get; set; }

        public string Content { get; set; }
    }

    /// <summary>The duplicator's logs, kept in MFDeviceLogs.json beside the program.</summary>
    public static class MFLogManager
    {
        private static readonly string _Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MFDeviceLogs.json");

        public static List<MFDeviceLog> MfDeviceLogs { get; } = File.Exists(_Path)
            ? JsonSerializer.Deserialize<List<MFDeviceLog>>(File.ReadAllText(_Path))
            : new List<MFDeviceLog>();

        public static void SaveMFAllLogs()
        {
            File.WriteAllText(_Path, JsonSerializer.Serialize(MfDeviceLogs));
        }
    }
}
