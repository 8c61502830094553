/*
 * Dumps the database's memory image to a timestamped log file under the settings folder as hex
 * text. Each line holds a six-digit hex address and up to sixteen space-separated bytes.
 */
using System;
using System.IO;
using System.Text;

namespace ADMS19
{
    /// <summary>
    /// 送受信したメモリイメージを設定フォルダのログファイルに16進で書き出す
    /// </summary>
    public class Logger
    {
        private readonly Database db;
        private readonly string prefix;

        public Logger(Database db, string prefix)
        {
            this.db = db;
            this.prefix = prefix;
        }

        public void Save()
        {
            string path = Settings.settingPath(prefix + DateTime.Now.ToString("_yyyyMMdd_HHmmss") + ".log");
            AppPath.EnsureParentDirectory(path);
            StringBuilder log = new StringBuilder();
            for (int address = 0; address < db.Buffer.Length; address += 16)
            {
                // The last line is shorter when the buffer length isn't a multiple of 16; a
                // 40-byte buffer gives lines at 000000, 000010 and 000020, the last with 8 bytes.
                int length = Math.Min(16, db.Buffer.Length - address);
                log.AppendLine(address.ToString("X6") + " " + BitConverter.ToString(db.Buffer, address, length).Replace('-', ' '));
            }
            File.WriteAllText(path, log.ToString());
        }
    }
}
