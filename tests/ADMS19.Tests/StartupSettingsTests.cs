/*
 * Checks that settings saved for each language land in that language's folder and load back
 * unchanged, and that the debugger options file must exist to load. Each test cleans up what it
 * writes, so later runs start without those files.
 */
using System;
using System.IO;
using Xunit;

namespace ADMS19.Tests
{
    public class StartupSettingsTests
    {
        [Theory]
        [InlineData(Settings.lngJPN, " JPN")]
        [InlineData(Settings.lngENG, " EXP")]
        public void SettingsAreSavedAndLoadedInTheLanguagesFolder(int language, string folderSuffix)
        {
            // Mono reads the data home once per process: .ci/test points XDG_DATA_HOME at a temporary folder
            string baseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Daltezo Dravetra");
            try
            {
                // The language chooses the folder suffix, JPN or EXP, and IsFirstExecute is set to
                // false so the load below can show it was read back.
                Settings.Instance = new Settings { IsFirstExecute = false, Language = language };
                Settings.Instance.SerialPortSettings.PortInfo.PortName = "/dev/ttyS3";
                Settings.SaveToXmlFile();

                Assert.True(File.Exists(Path.Combine(baseDir, "ADMS19" + folderSuffix, "config.xml")));
                // For both languages the language file is expected in the JPN folder.
                Assert.True(File.Exists(Path.Combine(baseDir, "ADMS19 JPN", "language.xml")));

                // A fresh instance before loading ensures the asserted values come from the file
                // and not from memory.
                Settings.Instance = new Settings();
                Settings.LoadFromXmlFile();
                Assert.Equal(language, Settings.Instance.Language);
                Assert.False(Settings.Instance.IsFirstExecute);
                Assert.Equal("/dev/ttyS3", Settings.Instance.SerialPortSettings.PortInfo.PortName);
            }
            finally
            {
                // Removes the whole base folder, so the next case starts with no saved files.
                Directory.Delete(baseDir, true);
            }
        }

        [Fact]
        public void DebuggerReadsItsFileAndThrowsWithoutIt()
        {
            string path = AppPath.DistributionFile(Debugger.FILE_NAME);
            // Before the file is written, loading must throw.
            Assert.Throws<FileNotFoundException>(() => Debugger.LoadFromXmlFile());
            try
            {
                File.WriteAllText(path, "<Debugger><localDistribution>true</localDistribution><DefaultUpdate>true</DefaultUpdate></Debugger>");
                Debugger.LoadFromXmlFile();
                Assert.True(Debugger.Instance.localDistribution);
                Assert.True(Debugger.Instance.DefaultUpdate);
                // Datalogger is absent from the file, so it keeps its default of false.
                Assert.False(Debugger.Instance.Datalogger);
            }
            finally
            {
                // Reloading from an empty element resets Debugger.Instance so other tests do not
                // see the flags set above.
                File.WriteAllText(path, "<Debugger />");
                Debugger.LoadFromXmlFile();
                File.Delete(path);
            }
        }
    }
}
