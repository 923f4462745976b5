using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.DeviceService
{
    public enum MFLogType
    {
        All,
        Begin,
        ComApi,
        CommonMsg,
        Normal
    }

    /// <summary>
    /// A log entry of the hardware duplicator.
    /// </summary>
    public class MFDeviceLog
    {
        public MFLogType Type { get; set; }

        public string Content { get; set; }
    }

    /// <summary>
    /// The duplicator's logs, kept in MFDeviceLogs.json beside the program.
    /// </summary>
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
