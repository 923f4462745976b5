/*
 * Edits the basic system settings, which are the interface language and the default case work
 * folder. Load fills the language list and the current values from a SystemConfig. Clone copies
 * the editable state, and IsChanged compares the current values against the Default snapshot. Save
 * writes the values into the given config and also into the other language's copy of the
 * configuration file. SelectPathCommand lets the user choose a folder with a directory dialog.
 */
using System.Collections.ObjectModel;
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class SystemSetBasicViewModel : ViewModelBase, ISystemSet
    {
        public SystemSetBasicViewModel()
        {
            SelectPathCommand = new RelayCommand(_DoSelectPathCommand);
        }

        private ObservableCollection<string> _Languages;
        public ObservableCollection<string> Languages
        {
            get { return _Languages; }
            set
            {
                _Languages = value;
                OnPropertyChanged("Languages");
            }
        }

        private string _Language;
        public string Language
        {
            get { return _Language; }
            set
            {
                _Language = value;
                OnPropertyChanged("Language");
            }
        }

        private string _DefaultCaseWorkPath;

        public string DefaultCaseWorkPath
        {
            get { return _DefaultCaseWorkPath; }
            set 
            {
                _DefaultCaseWorkPath = value;
                OnPropertyChanged("DefaultCaseWorkPath");
            }
        }

        /// <summary>
        /// Snapshot that IsChanged compares against; it must be assigned before IsChanged is
        /// called.
        /// </summary>
        public SystemSetBasicViewModel Default;

        public void Load(SystemConfig config)
        {

            var languages = new ObservableCollection<string>();

            #region "Language"
            // Names come from the global SystemConfigHelper config, but the selected value is read
            // from the config that was passed in.
            var langu = SystemConfigHelper.Config.Languages;
            langu.ForEach(c => languages.Add(c.Name));
            Languages = languages;
            var selectedLangu = config.Appsetting.FirstOrDefault(a => a.Key == "language");
            var langue = "中文";
            if (selectedLangu != null)
            {
                // The stored setting holds the language's Value, so it is matched on Value to get
                // the display Name.
                langue = langu.Where(a => a.Value == selectedLangu.Value).FirstOrDefault().Name;
            }
            Language = langue;
            #endregion

            DefaultCaseWorkPath = config["caseworkspeace"];
        }

        public object Clone()
        {
            var ret = new SystemSetBasicViewModel();
            // A new collection is built so that list changes on the copy do not touch this
            // instance.
            ret.Languages = new ObservableCollection<string>();
            foreach (var item in Languages)
            {
                ret.Languages.Add(item);
            }
            ret.Language = Language;
            ret.DefaultCaseWorkPath = this.DefaultCaseWorkPath;
            return ret;
        }

        /// <summary>
        /// Either a different language or a different work path counts as a change.
        /// </summary>
        public bool IsChanged()
        {
            if (Language != Default.Language)
            {
                return true;
            }

            if (!DefaultCaseWorkPath.Equals(Default.DefaultCaseWorkPath))
                return true;

            return false;
        }

        /// <summary>
        /// Sets reboot to true whenever a language entry was found and applied in either file.
        /// </summary>
        public SystemConfig Save(SystemConfig config,out bool reboot)
        {
            var dirPath = LocResource.system;
            string newFilePath = "";

            reboot = false;

            config["caseworkspeace"] = DefaultCaseWorkPath;

            var app = config.Appsetting.FirstOrDefault(a => a.Key == "language");

            if (app != null)
            {
                var langu = config.Languages.FirstOrDefault(c => c.Name == Language);
                if (langu != null)
                {
                    app.Value = langu.Value;
                    reboot = true;
                }
            }

            SystemConfigHelper.Save();

            // Switches to the sibling config folder, so "...\Config\en\x" becomes "...\Config\x",
            // and "...\Config\x" becomes "...\Config\en\x".
            if (dirPath.IndexOf("\\en\\") >= 0)
            {
                newFilePath = dirPath.Replace("Config\\en\\", "Config\\");
            }
            else
            {
                newFilePath = dirPath.Replace("Config\\", "Config\\en\\");
            }

            // The same language choice is written into the other file, so both copies stay in
            // agreement.
            var newConfig = SystemConfigHelper.Load(newFilePath);
            app = newConfig.Appsetting.FirstOrDefault(a => a.Key == "language");

            if (app != null)
            {
                var langu = newConfig.Languages.FirstOrDefault(c => c.Name == Language);
                if (langu != null)
                {
                    app.Value = langu.Value;
                    reboot = true;
                }
            }

            SystemConfigHelper.Save(newConfig, newFilePath);

            return config;
        }

        #region "Select Path"
        public RelayCommand SelectPathCommand { get; set; }
        private void _DoSelectPathCommand()
        {
            string path = null;
            if (ResourceBrowser.OpenDirectoryDialog(ref path))
            {
                // The case folder name is appended when it is missing, so "D:\Work" becomes
                // "D:\Work\XLYDFCase"; a path that already ends with it is kept as it is.
                if (!path.EndsWith("XLYDFCase"))
                {
                    DefaultCaseWorkPath = path + "\\XLYDFCase";
                }
                else
                {
                    DefaultCaseWorkPath = path;
                }
            }
        }
        #endregion


    }
}
