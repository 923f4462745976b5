// Stands in for the automatic and live forensics engine: lists the plug-ins beside the program, extracts nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using DORREVEX.DF.Core.DataParseService;

namespace DORREVEX.DF.Domain
{
    public partial class Case
    {
        /// <summary>
        /// One group for the case's OSType holding the plug-ins of DORREVEX.DF.Plugin.&lt;OSType&gt;*.dll.
        /// </summary>
        public List<ExtractItem> GetAutoExtractItems()
        {
            var group = new ExtractItem { Name = OSType.ToString(), Items = new ObservableCollection<ExtractItem>() };
            foreach (var dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "DORREVEX.DF.Plugin." + OSType + "*.dll"))
            {
                foreach (var type in Assembly.LoadFrom(dll).GetTypes().Where(t => t.IsSubclassOf(typeof(AutoForensicsPlugin)) && !t.IsAbstract))
                {
                    group.Items.Add(new ExtractItem { Name = type.Name });
                }
            }
            return new List<ExtractItem> { group };
        }

        public void AutoForensic(List<ExtractItem> items, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }

        public void DynamicForensic(List<ExtractItem> items, IAsynNotify asyn)
        {
            EndWithoutEngine(asyn);
        }
    }
}
