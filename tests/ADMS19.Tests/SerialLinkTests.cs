/*
 * Drives the serial link code against a simulated radio line and checks the baud rate search,
 * reassembly of replies that arrive in pieces, the error for a missing port and the OK and Cancel
 * buttons of the port dialog. Every test reads and writes the one shared SerialPortSettings, so a
 * value set in one test is still there for the next link built in it.
 */
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CTP_V5011;
using Xunit;

namespace ADMS19.Tests
{
    public class SerialLinkTests
    {
        /// <summary>
        /// The property reads through Settings.Instance on each access, so a test that replaces the
        /// instance gets the new settings here.
        /// </summary>
        private static SerialPortSettings PortSettings => Settings.Instance.SerialPortSettings;

        [Fact]
        public void BaudRateSearchKeepsTheRateThatAnswers()
        {
            using (var radio = new RadioLine())
            using (var link = new Form1(PortSettings, ""))
            {
                // The rate is set before searching so that the search must keep the rate the
                // answering line already uses.
                PortSettings.BaudRate = "9600";
                Assert.True(link.SearchBaudRate());
                Assert.Equal("9600", PortSettings.BaudRate);
            }
            // This peer swallows everything it receives and never replies, so no rate can succeed
            // and the search has to report failure.
            using (var silent = new RadioLine(peer: "SYSTEM:cat > /dev/null"))
            using (var link = new Form1(PortSettings, ""))
            {
                // A short interval between tries keeps the failing search quick.
                PortSettings.BaudRateSearchIntervalMs = 50;
                Assert.False(link.SearchBaudRate());
            }
        }

        [Fact]
        public void AReplyInPiecesIsHandedOverWholeAndOnce()
        {
            string script = Path.Combine(Path.GetTempPath(), "adms19-pieces.sh");
            // The script waits for three bytes from the link, replies "A1;", pauses half a second,
            // sends "xy;", then sleeps so the line stays open while the test reads.
            File.WriteAllText(script, "head -c 3 >/dev/null; printf 'A1;'; sleep 0.5; printf 'xy;'; sleep 5\n");
            using (var radio = new RadioLine(peer: "EXEC:sh " + script))
            using (var link = new Form1(PortSettings, ""))
            {
                link.PortOpen();
                // The last argument, 6, equals the length of the whole reply "A1;xy;".
                link.SendCmd(Encoding.ASCII.GetBytes("A1"), false, isBinaryCommunication: true, 6);
                // At 300 ms only the first piece has arrived, so nothing may be handed over yet.
                Thread.Sleep(300);
                Assert.Empty(link.PopReceivedData);
                Assert.True(SpinWait.SpinUntil(() => link.PopReceivedData is var data && data.Length > 0 && Encoding.ASCII.GetString(data) == "A1;xy;", 3000));
                // A second pop must be empty, which shows the reply is handed over once and not
                // again.
                Assert.Empty(link.PopReceivedData);
                link.PortClose();
            }
        }

        [Fact]
        public void APortThatDoesNotExistGivesAnIOException()
        {
            using (var radio = new RadioLine())
            {
                // Points the shared port name at a path inside the line's folder that was never
                // created.
                PortSettings.PortInfo.PortName = Path.Combine(radio.Folder, "missing");
                using (var protocol = new SerialProtocol(null, null, false))
                {
                    Assert.Throws<IOException>(() => protocol.PortOpen());
                }
            }
        }

        [Fact]
        public void DialogOkStoresTheValuesAndCancelKeepsThem()
        {
            using (var radio = new RadioLine())
            using (var dialog = new Form1(PortSettings, ""))
            {
                // Showing the form builds its controls so they can be found by name and clicked.
                dialog.Show();
                ((ComboBox)dialog.Controls["cmb_Port"]).Text = "/dev/ttyUSB7";
                ((Button)dialog.Controls["btn_Cancel"]).PerformClick();
                // Cancel discards the typed port, so the name is still the simulated line's port.
                Assert.Equal(radio.Port, PortSettings.PortInfo.PortName);
                ((ComboBox)dialog.Controls["cmb_BaudRate"]).Text = "4800";
                ((Button)dialog.Controls["btn_OK"]).PerformClick();
                // OK stores both values typed since the cancel, including the port typed earlier
                // that Cancel had left on the form.
                Assert.Equal("/dev/ttyUSB7", PortSettings.PortInfo.PortName);
                Assert.Equal("4800", PortSettings.BaudRate);
            }
        }
    }
}
