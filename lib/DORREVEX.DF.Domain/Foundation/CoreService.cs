using System;
using System.Collections.Generic;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Core.Service
{
    /// <summary>
    /// Controls registered by name, so other code can reach them.
    /// </summary>
    public class ServiceControlBus
    {
        private readonly Dictionary<string, object> _Controllers = new Dictionary<string, object>();

        public static ServiceControlBus Container { get; } = new ServiceControlBus();

        public void AddController(string key, object controller)
        {
            _Controllers[key] = controller;
        }
    }

    public static class FileViewerManager
    {
        /// <summary>
        /// Messages waiting for the file viewer.
        /// </summary>
        public static List<FileViewerMessage> MessagePool { get; } = new List<FileViewerMessage>();
    }

    /// <summary>
    /// Run after the case's devices change; no service needs reloading here, so it reports completion.
    /// </summary>
    public class LoadService
    {
        public IAsynNotify Async { get; set; }

        public void AsyncLoad()
        {
            Async.Completed(true, null);
        }
    }
}
