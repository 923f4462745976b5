/*
 * Supplies a private helper for the plugin class that takes a time string and returns a DateTime.
 */
using System;
using DORREVEX.DF.Core.DataParseService;
using XCL.Component.SQLite;
using DORREVEX.DF.LightWeightSQLite.PublicAPI;
using DORREVEX.DF.Utility;

using DORREVEX.DF.LightWeightSQLite.PublicAPI.LightWeightSQLite;

namespace DORREVEX.DF.Plugin.MacDataParse
{
    public partial class BaiduNetDiskParse : AutoForensicsPlugin
    {
        /// <summary>
        /// NoInlining keeps this method a separate call rather than letting the JIT inline it into
        /// callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DateTime GetDateTime(string time)
        {
            // The time argument is not read, so any input, including null or empty, yields the
            // local clock time at the moment of the call.
            return DateTime.Now;
        }
    }
}
