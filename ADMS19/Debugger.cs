/*
 * Holds debug flags in a lazily created singleton. Until LoadFromXmlFile succeeds, every flag is
 * false. LoadFromXmlFile replaces the instance with one deserialized from debugger.xml beside the
 * executable.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ADMS19
{
    /// <summary>
    /// デバッグ設定。実行ファイルと同じフォルダの debugger.xml から読み込む。
    /// </summary>
    [Serializable]
    public class Debugger
    {
        public const string FILE_NAME = "debugger.xml";

        private static Debugger _instance;

        /// <summary>
        /// true: 設定ファイルを配布フォルダに置く
        /// </summary>
        public bool localDistribution;
        /// <summary>
        /// true: 通信完了時にデフォルトデータを更新する
        /// </summary>
        public bool DefaultUpdate;
        /// <summary>
        /// true: 送受信したデータをログに残す
        /// </summary>
        public bool Datalogger;

        public static Debugger Instance
        {
            get
            {
                // The first access creates an instance with every flag false.
                if (_instance == null)
                {
                    _instance = new Debugger();
                }
                return _instance;
            }
        }

        /// <summary>
        /// ファイルが無い場合は例外を投げる（呼び出し側で既定値に戻す）
        /// </summary>
        public static void LoadFromXmlFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Debugger));
            // FileMode.Open throws when the file is missing.
            using (FileStream fs = new FileStream(AppPath.DistributionFile(FILE_NAME), FileMode.Open, FileAccess.Read))
            {
                // _instance is replaced only after Deserialize returns, so a failed load keeps the
                // previous instance.
                _instance = (Debugger)serializer.Deserialize(fs);
            }
        }
    }
}
