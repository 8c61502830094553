/*
 * Builds paths relative to the folder of the assembly that contains AppPath. The distribution bin
 * folder is that same folder, and DistributionFile joins a file name onto it.
 */
using System.IO;

namespace ADMS19
{
    /// <summary>
    /// 実行ファイルと配布フォルダのパス
    /// </summary>
    public static class AppPath
    {
        /// <summary>
        /// ADMS19.exe のあるフォルダ
        /// </summary>
        public static string ExecutableDirectory()
        {
            return Path.GetDirectoryName(typeof(AppPath).Assembly.Location);
        }

        /// <summary>
        /// 配布物の bin フォルダ（実行ファイルと同じ場所）
        /// </summary>
        public static string DistributionBinDirectory()
        {
            return ExecutableDirectory();
        }

        public static string DistributionFile(string name)
        {
            return Path.Combine(DistributionBinDirectory(), name);
        }

        public static void EnsureParentDirectory(string path)
        {
            // CreateDirectory creates every missing level and does nothing when the folder already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
    }
}
