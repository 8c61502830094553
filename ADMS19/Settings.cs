/*
 * Keeps one shared Settings object that is saved to config.xml with XmlSerializer, while the
 * display language is kept in its own small language.xml. LoadFromXmlFile reads the language
 * first, because the language picks the " JPN" or " EXP" folder in which config.xml is looked up.
 * It then deserializes config.xml, replaces Instance, and reads the language again. When no config
 * file is found, the current Instance is written out instead. Reads try the writable folder first
 * and then the distribution folder, and writes go to the writable folder.
 */
using CTP_V5011;
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ADMS19
{
    [Serializable]
    public class Settings
    {
        public const string DEFAULT_MODEL_CODE = "AH084M";

        // ジャンプ先設定 000b:全販売地域向け 001b:米国向け
        public const int ALL = 0;

        // 言語設定
        public const int lngJPN = 0;
        public const int lngENG = 1;
        private int _language; // 表示：日本語=0,英語=1
        private string _modelCode; // 機種コード
        private uint _memoryUsage; // 編集しようとするメモリ残量
        private bool _closeSetFormAfterWrite; // データ書込み完了後、セットウィンドウを復帰させるか
        private bool _isFirstExecute; // 起動直後はtrue
        private CTP_V5011.SerialPortSettings _serialPortSettings; // シリアルポート

        // ダイアログウインドウサイズ調整用比率
        public const double MAIN_CLIENT_AND_NEW_DATA_FORM_WIDTH_RATIO = 0.95;  // メインクライアント幅に比するNewDataFormの幅比率 ※NewDataFormで使用
        public const double MAIN_CLIENT_AND_NEW_DATA_FORM_HEIGHT_RATIO = 0.8; // メインクライアント高に対するNewDataFormの高さ比

        /// <summary>
        /// Marked XmlIgnore, so the receiving flag is never written to config.xml and starts as
        /// false on every load.
        /// </summary>
        [XmlIgnore]
        public bool Recv_flg; // 受信中：true
        [NonSerialized]
        private static Settings _instance;
        private const string LANGUAGE_FILE_NAME = "language.xml";
        private const string CONFIG_FILE_NAME = "config.xml";
        private const string FILE_FOLDER_SWITCH = "useAppData";

        [XmlIgnore]
        public int Destination => ALL;

        [XmlIgnore]
        public int Language
        {
            get => _language;
            set => _language = value;
        }

        /// <summary>
        /// ModelCode, MemoryUsage, CloseSetFormAfterWrite, Language and Destination are all
        /// XmlIgnore, so config.xml only carries IsFirstExecute and SerialPortSettings.
        /// </summary>
        [XmlIgnore]
        public string ModelCode
        {
            get => _modelCode;
            set
            {
                _modelCode = value;
            }
        }

        [XmlIgnore]
        public uint MemoryUsage
        {
            get => _memoryUsage;
            set => _memoryUsage = value;
        }

        [XmlIgnore]
        public bool CloseSetFormAfterWrite
        {
            get => _closeSetFormAfterWrite;
            set => _closeSetFormAfterWrite = value;
        }

        public bool IsFirstExecute
        {
            get => _isFirstExecute;
            set => _isFirstExecute = value;
        }

        public SerialPortSettings SerialPortSettings
        {
            get => _serialPortSettings;
            set => _serialPortSettings = value;
        }

        /// <summary>
        /// XmlSerializer builds objects through this parameterless constructor, so after a load the
        /// ignored members keep these defaults, and _language stays 0 (Japanese) until LoadLanguage
        /// sets it.
        /// </summary>
        public Settings()
        {
            _modelCode = string.Empty;
            _memoryUsage = 0;
            _closeSetFormAfterWrite = false;
            _isFirstExecute = true;
            _serialPortSettings = new SerialPortSettings();
        }

        #region インスタンスの管理 
        [XmlIgnore]
        public static Settings Instance
        {
            get
            {
                // The first access creates a default object. The setter lets LoadFromXmlFile swap
                // in a new object, so a reference held from before the swap still points to the
                // old one.
                if (_instance == null)
                {
                    _instance = new Settings();
                }

                return _instance;
            }
            set => _instance = value;
        }
        #endregion
        #region プログラム設定情報の保存及び再生 
        public static void LoadFromXmlFile()
        {
            // Language must be known before the path is built, since writableBaseDirectory picks
            // its folder from Instance.Language.
            LoadLanguage();
            string path = readableSettingPath();
            if (false == File.Exists(path))
            {
                // With no config file yet, the default settings and the language file are written,
                // and the method returns without deserializing.
                SaveToXmlFile();
                return;
            }
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            Settings instance;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                instance = (Settings)serializer.Deserialize(fs);
            }
            Instance = instance;
            // The new instance has Language 0 because the property is ignored by the serializer.
            // For example, if the file holds 1, the first call sets 1 on the old object,
            // config.xml is read from the EXP folder, and this call puts 1 on the new object.
            LoadLanguage();
        }

        public static void SaveToXmlFile()
        {
            string path = settingPath();
            AppPath.EnsureParentDirectory(path);
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            // FileMode.Create truncates any existing config file before the new XML is written.
            FileStream fs = new FileStream(path, FileMode.Create);
            serializer.Serialize(fs, Instance);
            fs.Close();
            SaveLanguage();
        }

        private static void LoadLanguage()
        {
            string path = readableSettingPath(LANGUAGE_FILE_NAME);
            if (!File.Exists(path))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            string langStr = "0"; // デフォルト：日本語
            // Each child element of the root overwrites langStr, so the last child's text wins.
            // With no children the value stays "0". Text that is not an integer makes Int32.Parse
            // throw.
            foreach (XmlElement root in doc.DocumentElement)
            {
                langStr = root.InnerText;
            }

            Instance.Language = Int32.Parse(langStr);
        }

        private static void SaveLanguage()
        {
            string path = settingPath(LANGUAGE_FILE_NAME);
            string settingsBase = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Daltezo Dravetra");
            // When the writable path lies under the LocalApplicationData base, the language file
            // always goes to the " JPN" product folder, whatever the current language.
            if (path.StartsWith(settingsBase, StringComparison.OrdinalIgnoreCase))
            {
                path = Path.Combine(settingsBase, Application.ProductName + " JPN", LANGUAGE_FILE_NAME);
            }
            AppPath.EnsureParentDirectory(path);

            // A new file gets the layout <Language><Value>n</Value></Language>, which is the same
            // shape LoadLanguage reads.
            if (!File.Exists(path))
            {
                XmlDocument newDoc = new XmlDocument();
                newDoc.AppendChild(newDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement newRoot = newDoc.CreateElement("Language");
                XmlElement newElm = newDoc.CreateElement("Value");
                newElm.InnerText = Instance.Language.ToString();
                newRoot.AppendChild(newElm);
                newDoc.AppendChild(newRoot);
                newDoc.Save(path);
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            // In an existing file, every child of the root gets the current language number.
            foreach (XmlElement root in doc.DocumentElement)
            {
                root.InnerText = Instance.Language.ToString();
            }
            doc.Save(path);
        }

        /// <summary>
        /// 今回の書き込み先
        /// </summary>
        public static string settingPath(string targetFileName = CONFIG_FILE_NAME)
        {
            return writableSettingPath(targetFileName);
        }

        /// <summary>
        /// 書き込み先を優先し、無ければ配布フォルダのファイルを参照する
        /// </summary>
        internal static string readableSettingPath(string targetFileName = CONFIG_FILE_NAME)
        {
            string appDataPath = writableSettingPath(targetFileName);
            if (File.Exists(appDataPath))
                return appDataPath;

            string distPath = AppPath.DistributionFile(targetFileName);
            if (File.Exists(distPath))
                return distPath;

            // When neither file exists, the writable path is returned anyway, and callers check
            // File.Exists themselves.
            return appDataPath;
        }

        internal static string writableBaseDirectory()
        {
            string productExtend = Application.ProductName;
            if (Instance.Language == lngJPN)
            {
                productExtend += " JPN";
            }
            else
            {
                productExtend += " EXP";
            }
            string localAppData = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Daltezo Dravetra", productExtend);

            string appDir = AppPath.ExecutableDirectory();

            // Without localDistribution, LocalApplicationData is always used. With it,
            // LocalApplicationData is used only when a "useAppData" file sits beside the
            // executable or the executable is under Program Files. Otherwise, for example when it
            // runs from a build folder, settings go to the distribution bin directory.
            if (Debugger.Instance.localDistribution)
            {
                bool useAppData =
                    File.Exists(Path.Combine(appDir, FILE_FOLDER_SWITCH)) ||
                    appDir.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), StringComparison.OrdinalIgnoreCase) ||
                    appDir.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringComparison.OrdinalIgnoreCase);
                if (useAppData)
                    return localAppData;
            }
            else
            {
                return localAppData;
            }

            return AppPath.DistributionBinDirectory();
        }

        private static string writableSettingPath(string targetFileName)
        {
            // For example, with Language 1 and AppData chosen, config.xml resolves to
            // LocalApplicationData\Daltezo Dravetra\<ProductName> EXP\config.xml.
            return Path.Combine(writableBaseDirectory(), targetFileName);
        }
        #endregion
    }
}
