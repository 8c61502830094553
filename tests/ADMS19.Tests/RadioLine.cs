/*
 * Gives each test its own temporary folder in which socat links a pseudo-terminal to the
 * RadioStandIn executable or to another socat address. It also replaces Settings.Instance with
 * settings that aim the program's serial port at that link. Transfer and Click drive main-window
 * menu items found by reflection, and Text loads resource strings for comparison. Dispose stops
 * socat and removes the folder. Parallel test runs are turned off because Settings.Instance and
 * Database.receivedModelCode are static and shared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ADMS19.Tests
{
    /// <summary>
    /// The radio stand-in (or another peer) joined by socat to a pseudo-terminal in a temporary folder,
    /// with fresh program settings pointing at it.
    /// </summary>
    public sealed class RadioLine : IDisposable
    {
        /// <summary>
        /// A new GUID gives every instance its own folder, so the port, image and settings paths
        /// never collide.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "adms19-test-" + Guid.NewGuid().ToString("N"));
        public string Port => Path.Combine(Folder, "tty");
        public string ImagePath => Path.Combine(Folder, "image.bin");
        public string SettingsPath => Path.Combine(Folder, "settings.txt");
        private readonly Process socat;

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "ADMS19.slnx")))
                {
                    // BaseDirectory ends in a separator, and GetDirectoryName of "/x/bin/" returns
                    // "/x/bin". Trimming first makes each step go up one level, for example
                    // "/x/bin/Debug/" becomes "/x/bin".
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        /// <param name="peer">socat's second address; null runs the radio stand-in</param>
        public RadioLine(string model = "AH084M", string peer = null, string settings = "", byte[] image = null)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(SettingsPath, settings);
            // Without an image, the peer program is left to create its own file.
            if (image != null)
            {
                File.WriteAllBytes(ImagePath, image);
            }
            string standIn = Path.Combine(Root, "stubs/RadioStandIn/bin/Debug/net48/RadioStandIn.exe");
            peer = peer ?? $"EXEC:mono {standIn} {ImagePath} {SettingsPath} {model}";
            // raw and echo=0 pass bytes through unchanged and without echo. link makes Port a
            // symlink to the new pseudo-terminal. The peer address is quoted because it contains
            // spaces.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Port} \"{peer}\"") { UseShellExecute = false });
            // Waits up to 5000 ms for socat to create the link before the settings point the
            // program at it.
            SpinWait.SpinUntil(() => File.Exists(Port), 5000);

            // Fresh settings, so values from a previous test or from a saved configuration do not
            // carry over; the serial line is 38400 baud, 8 data bits, no parity, one stop bit.
            Settings.Instance = new Settings { IsFirstExecute = false };
            Settings.Instance.Recv_flg = false;
            var port = Settings.Instance.SerialPortSettings;
            port.PortInfo.PortName = Port;
            port.BaudRate = "38400";
            port.Parity = "None";
            port.DataBits = "8";
            port.StopBits = "One";
            port.BaudRateSearchTestCommand = "ID";
            port.BaudRateSearchIntervalMs = 5000;
        }

        /// <summary>
        /// Clicks a Communication menu item of the main window, waits for the transfer window to finish,
        /// closes it and returns the message it showed.
        /// </summary>
        public static string Transfer(AdmsForm form, string menuName)
        {
            string message = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // A Windows Forms timer ticks only while a message loop runs on this thread. For
                // message to be set before Click returns, the ticks must run inside the transfer
                // window's loop during Click.
                timer.Tick += (s, e) =>
                {
                    SerialProtocol protocol = Application.OpenForms.OfType<SerialProtocol>().FirstOrDefault();
                    Control button = protocol?.Controls["btn_BerCancel"];
                    // The cancel button showing "Close" marks the transfer as finished, and
                    // lbl_percentage then holds the result text.
                    if (button != null && button.Text == "Close")
                    {
                        timer.Stop();
                        message = protocol.Controls["lbl_percentage"].Text;
                        ((Button)button).PerformClick();
                    }
                };
                timer.Start();
                Click(form, menuName);
            }
            return message;
        }

        public static void Click(AdmsForm form, string menuName)
        {
            // The menu items are non-public instance fields of AdmsForm, so they are found by
            // field name through reflection.
            var item = (ToolStripMenuItem)typeof(AdmsForm).GetField(menuName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            item.PerformClick();
        }

        /// <summary>
        /// Reads the key from the ADMS19.Strings resources for the current UI culture, so
        /// comparisons match whatever language the program shows.
        /// </summary>
        public static string Text(string key) => new System.Resources.ResourceManager("ADMS19.Strings", typeof(AdmsForm).Assembly).GetString(key);

        public void Dispose()
        {
            if (!socat.HasExited)
            {
                socat.Kill();
            }
            // Waits for socat to exit after the kill before the folder, which holds its port link,
            // is deleted.
            socat.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }
}
