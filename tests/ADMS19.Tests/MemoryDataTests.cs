/*
 * Drives the main window's Communication menu end to end against a serial peer that RadioLine
 * starts. Each test checks the message the transfer window showed, the data window's database
 * buffer, the saved data file and the peer's image file. The tests cover a read followed by a
 * write, a model mismatch on read and on write, and a peer that never answers properly.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ADMS19.Tests
{
    public class MemoryDataTests
    {
        /// <summary>
        /// Fills one channel at channel * BaseMemory.SIZE in a buffer the size of Database's, and
        /// sets the last byte to nonzero so the equality checks also cover the end of the image.
        /// </summary>
        private static byte[] ImageWithChannel(int channel, uint freq, string name)
        {
            var db = new Database(null);
            var memory = new BaseMemory();
            memory.OprFreq.Freq = freq;
            memory.OprFreqTag.Tag = Encoding.BigEndianUnicode.GetBytes(name);
            // Get writes the memory's fields into the buffer and Set reads them back, as the edit
            // at 357–360 shows.
            memory.Get(db.Buffer, channel * BaseMemory.SIZE);
            db.Buffer[db.Buffer.Length - 1] = 0x5A;
            return db.Buffer;
        }

        private static (AdmsForm, DataForm) OpenMainWindow(RadioLine radio)
        {
            // Database.receivedModelCode is static and outlives a test. It is cleared so that the
            // model read in an earlier test does not affect the next one.
            Database.receivedModelCode = null;
            var form = new AdmsForm();
            form.Show();
            var dataForm = form.MdiChildren.OfType<DataForm>().Single();
            dataForm.FilePath = Path.Combine(radio.Folder, "data.dat");
            return (form, dataForm);
        }

        [Fact]
        public void ReadThenWriteRoundTripsThroughTheRadio()
        {
            byte[] image = ImageWithChannel(2, 145500000, "CALL");
            using (var radio = new RadioLine(image: image))
            {
                var (form, dataForm) = OpenMainWindow(radio);
                Assert.Equal(RadioLine.Text("COMPLETED"), RadioLine.Transfer(form, "menu_ReadData"));
                Assert.Equal(image, dataForm.GetDB().Buffer);
                // A successful read also saves the image to FilePath.
                Assert.Equal(image, File.ReadAllBytes(dataForm.FilePath));

                var memory = new BaseMemory();
                memory.Set(dataForm.GetDB().Buffer, 2 * BaseMemory.SIZE);
                memory.OprFreq.Freq = 433000000;
                // The changed channel is written back into the database buffer, and menu_WriteData
                // must then send the whole buffer to the peer's image file.
                memory.Get(dataForm.GetDB().Buffer, 2 * BaseMemory.SIZE);
                Assert.Equal(RadioLine.Text("COMPLETED"), RadioLine.Transfer(form, "menu_WriteData"));
                Assert.Equal(dataForm.GetDB().Buffer, File.ReadAllBytes(radio.ImagePath));
                form.Close();
            }
        }

        [Fact]
        public void AnotherModelGivesTheModelError()
        {
            using (var radio = new RadioLine(model: "XX999X"))
            {
                var (form, dataForm) = OpenMainWindow(radio);
                Assert.Equal(RadioLine.Text("CPUTYPEERROR"), RadioLine.Transfer(form, "menu_ReadData"));
                // A model mismatch on read leaves the buffer all zero.
                Assert.All(dataForm.GetDB().Buffer, b => Assert.Equal(0, b));
                form.Close();
            }

            // After a read, a write goes only to a radio with the same model code and memory usage.
            AdmsForm readForm;
            Settings afterRead;
            using (var radio = new RadioLine(image: ImageWithChannel(2, 145500000, "CALL")))
            {
                readForm = OpenMainWindow(radio).Item1;
                Assert.Equal(RadioLine.Text("COMPLETED"), RadioLine.Transfer(readForm, "menu_ReadData"));
                // Kept because the next RadioLine constructor replaces Settings.Instance. It is
                // restored at 390 with only the port changed to the new peer.
                afterRead = Settings.Instance;
            }
            using (var other = new RadioLine(model: "AH084X"))
            {
                afterRead.SerialPortSettings.PortInfo.PortName = other.Port;
                Settings.Instance = afterRead;
                Assert.Equal(RadioLine.Text("CPUTYPEERROR"), RadioLine.Transfer(readForm, "menu_WriteData"));
                Assert.All(File.ReadAllBytes(other.ImagePath), b => Assert.Equal(0, b));
                readForm.Close();
            }
        }

        [Fact]
        public void APeerThatOnlyEchoesGivesTheTimeout()
        {
            // cat only returns the program's own bytes, so no valid reply ever arrives.
            using (var radio = new RadioLine(peer: "EXEC:cat"))
            {
                var (form, _) = OpenMainWindow(radio);
                Assert.Equal(RadioLine.Text("TIMEOUTERROR"), RadioLine.Transfer(form, "menu_ReadData"));
                form.Close();
            }
        }
    }
}
