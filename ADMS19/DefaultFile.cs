/*
 * Reads default.dat from Settings.readableSettingPath, or uses zeros, and SaveFromDefaultFile
 * writes to Settings.settingPath, creating its folder first.
 */
using System.IO;

namespace ADMS19
{
    /// <summary>
    /// 新規データの元になるデフォルトのメモリイメージ
    /// </summary>
    public class DefaultFile
    {
        public const string FILE_NAME = "default.dat";

        /// <summary>
        /// ファイルが無い場合は0埋め
        /// </summary>
        public byte[] DefaultBuffer { get; set; }

        public DefaultFile()
        {
            string path = Settings.readableSettingPath(FILE_NAME);
            // The file length is not checked; Database later copies only as many bytes as fit.
            DefaultBuffer = File.Exists(path) ? File.ReadAllBytes(path) : new byte[Database.TOTAL_MEMORY_USAGE];
        }

        public void SaveFromDefaultFile()
        {
            string path = Settings.settingPath(FILE_NAME);
            AppPath.EnsureParentDirectory(path);
            File.WriteAllBytes(path, DefaultBuffer);
        }
    }
}
