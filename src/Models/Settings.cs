/*
 * Holds the user settings, keeps one shared instance in Current, and stores it as XML in
 * settings.xml next to the executing assembly. Load deserializes that file and corrects
 * out-of-range or stale values through Optimize. It falls back to defaults when the file is
 * missing or cannot be read. Save writes the whole object back. The constructor fills in defaults
 * first, so values absent from the file keep them.
 */
using System;
using System.IO;
using System.Reflection;
using Livet;

namespace Ixribex.Wlsc.Models
{
    [Serializable]
    public sealed class Settings : NotificationObject
    {
        private static readonly string FileSaveLocation = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"settings.xml");

        private int _maxScreenHistory;
        public int MaxScreenHistory
        {
            get
            {
                return _maxScreenHistory;
            }
            set
            {
                if (_maxScreenHistory != value)
                {
                    _maxScreenHistory = value;
                    RaisePropertyChanged("MaxScreenHistory");
                }
            }
        }

        private string _folderBrowseLocation;
        public string FolderBrowseLocation
        {
            get
            {
                return _folderBrowseLocation;
            }
            set
            {
                if (_folderBrowseLocation != value)
                {
                    _folderBrowseLocation = value;
                    RaisePropertyChanged("FolderBrowseLocation");
                }
            }
        }

        private string _culture;
        public string Culture
        {
            get
            {
                return _culture;
            }
            set
            {
                if (_culture != value)
                {
                    _culture = value;
                    RaisePropertyChanged("Culture");
                }
            }
        }

        private string _currentCustomScreenOriginalLocation;
        public string CurrentCustomScreenOriginalLocation
        {
            get
            {
                return _currentCustomScreenOriginalLocation;
            }
            set
            {
                if (_currentCustomScreenOriginalLocation != value) 
                {
                    _currentCustomScreenOriginalLocation = value;
                    RaisePropertyChanged("CurrentCustomScreenOriginalLocation");
                }
            }
        }

        private CustomScreenHistroy _customScreenHistory;
        public CustomScreenHistroy CustomScreenHistory
        {
            get
            {
                return _customScreenHistory;
            }
            set
            {
                if (_customScreenHistory != value)
                {
                    _customScreenHistory = value;
                    RaisePropertyChanged("CustomScreenHistory");
                }
            }
        }


        /// <summary>
        /// Plain static holder with no change notification; App.OnStartup assigns it from Load.
        /// </summary>
        private static Settings _Current = null;
        public static Settings Current
        {
            get
            {
                return _Current;
            }
            set
            {
                if (_Current != value)
                {
                    _Current = value;
                }
            }
        }

        /// <summary>
        /// XmlSerializer also runs this constructor before applying file values, so defaults remain
        /// for elements missing from the file.
        /// </summary>
        public Settings()
        {
            Initialize();
        }

        /// <summary>
        /// File.Create truncates any existing file. Errors are reported through Trace.Fail and not
        /// thrown, so App.OnExit continues.
        /// </summary>
        public void Save()
        {
            try
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Settings));
                using (var stream = new StreamWriter(File.Create(FileSaveLocation)))
                {
                    xmlSerializer.Serialize(stream, this);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Fail(ex.Message, ex.ToString());
            }
        }

        private void Initialize()
        {
            MaxScreenHistory = 10;
            FolderBrowseLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // Assigned through fields, so these two raise no change notifications during
            // construction.
            _customScreenHistory = new CustomScreenHistroy();
            _currentCustomScreenOriginalLocation = string.Empty;
        }

        /// <summary>
        /// Runs only on settings just read from disk, and corrects values through the property
        /// setters.
        /// </summary>
        private void Optimize()
        {
            // 値のチェック
            if (MaxScreenHistory < 0 || MaxScreenHistory > 20)
            {
                MaxScreenHistory = 10;
            }

            // フォルダの存在を検査して、ない場合は直近の親ディレクトリに降順
            var folderBrowseLocation = FolderBrowseLocation;
            try
            {
                // Walks up parent folders until one exists: for a saved X\A\B where only X\A
                // exists, it stops at X\A. GetDirectoryName of a root returns null, which ends the
                // loop. An empty string also ends it and is kept as it is.
                while (!Directory.Exists(folderBrowseLocation) && !string.IsNullOrWhiteSpace(folderBrowseLocation))
                {
                    folderBrowseLocation = Path.GetDirectoryName(folderBrowseLocation);
                }
            }
            catch
            {
                // Invalid path characters make the path calls throw; the folder is then treated as
                // unknown and replaced below.
                folderBrowseLocation = null;
            }
            if (folderBrowseLocation == null)
            {
                folderBrowseLocation = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            FolderBrowseLocation = folderBrowseLocation;

            // The history adjusts itself with access to these settings; MaxScreenHistory is
            // already within 0 to 20 at this point.
            _customScreenHistory.Optimize(this);

            // A stored source image that no longer exists is forgotten, so
            // CustomScreen.GetCurrentCustomScreen falls back to the written file or the wallpaper.
            if (!File.Exists(CurrentCustomScreenOriginalLocation))
            {
                CurrentCustomScreenOriginalLocation = string.Empty;
            }

        }

        public static Settings Load()
        {
            Settings result = null;

            try
            {
                if (File.Exists(FileSaveLocation))
                {
                    var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Settings));
                    using (var stream = new StreamReader(FileSaveLocation))
                    {
                        // If deserialization yields null, the Optimize call throws inside the try,
                        // and defaults are used just as for a corrupt file.
                        result = xmlSerializer.Deserialize(stream) as Settings;
                        result.Optimize();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Fail(ex.Message, ex.ToString());
            }
            result = result ?? CreateDefault();

            return result;
        }

        public static Settings CreateDefault()
        {
            return new Settings();
        }

    }
}
