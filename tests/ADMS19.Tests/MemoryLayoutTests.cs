/*
 * Tests BaseMemory's byte layout: Get writes each field big-endian at a fixed offset from a given
 * start, and Set reads the fields back. Bit fields clamp values to their width and leave
 * neighbouring bits alone. The tag is kept at TAG_LENGTH bytes. A final test edits the memory
 * grid, saves to a file, reopens it and checks both the grid text and the buffer.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ADMS19.Tests
{
    public class MemoryLayoutTests
    {
        [Fact]
        public void GetThenSetRoundTripsEveryFieldBigEndian()
        {
            var memory = new BaseMemory();
            memory.OprFlg1.Wave = 17;
            memory.OprCw.ShiftFreq = -2;
            memory.OprFm.RptFreq = 600000;
            memory.OprFreq.Freq = 0x0102_0304;
            memory.OprFreqTag.Tag = Encoding.BigEndianUnicode.GetBytes("AB");
            memory.OprDgIdTx.DgIdTx = 9;
            // Three leading bytes prove that Get and Set honour the start offset rather than
            // writing at zero.
            byte[] buffer = new byte[3 + BaseMemory.SIZE];
            memory.Get(buffer, 3);

            Assert.Equal(new byte[] { 1, 2, 3, 4 }, buffer.Skip(3 + 55).Take(4));
            // ShiftFreq -2 is stored at offset 21 as the 16-bit two's complement 0xFFFE.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, buffer.Skip(3 + 21).Take(2));
            Assert.Equal(9, buffer[3 + 88]);

            var copy = new BaseMemory();
            copy.Set(buffer, 3);
            Assert.Equal(17, copy.OprFlg1.Wave);
            Assert.Equal(-2, copy.OprCw.ShiftFreq);
            Assert.Equal(600000u, copy.OprFm.RptFreq);
            Assert.Equal(0x0102_0304u, copy.OprFreq.Freq);
            Assert.Equal(memory.OprFreqTag.Tag, copy.OprFreqTag.Tag);
        }

        [Fact]
        public void BitFieldsSaturateAndKeepTheirNeighbours()
        {
            var flags = new BaseMemory._OprFlg1();
            flags.Wave = 31;
            flags.Ipo = 9;
            // Ipo is two bits wide, so 9 clamps to 3 rather than wrapping to 9 & 3 = 1.
            Assert.Equal(3, flags.Ipo);
            Assert.Equal(31, flags.Wave);
            // Wave fills bits 0–4 (31 = 0b11111) and Ipo fills bits 5–6 (3 << 5 = 0b110_0000),
            // giving 0b111_1111. Setting Ipo to 1 clears only bit 6.
            Assert.Equal(0b0111_1111, flags.mine);
            flags.Ipo = 1;
            Assert.Equal(0b0011_1111, flags.mine);
        }

        [Fact]
        public void TagCopiesWholeUnitsAndPadsWithSpaces()
        {
            var tag = new BaseMemory._OprFreqTag();
            tag.Tag = new byte[] { 0, 0x41, 0, 0x42, 0, 0x43, 0x7F };
            // Seven bytes hold three whole UTF-16BE units (A, B, C). The odd 0x7F is dropped, and
            // the rest is padded with 0x00 0x20, a space.
            Assert.Equal(new byte[] { 0, 0x41, 0, 0x42, 0, 0x43, 0, 0x20 }, tag.Tag.Take(8));
            Assert.Equal(BaseMemory._OprFreqTag.TAG_LENGTH, tag.Tag.Length);
        }

        [Fact]
        public void AnEditedChannelIsSavedToAFileAndOpenedAgain()
        {
            string path = Path.GetTempFileName();
            // RadioLine is used here only for the fresh Settings.Instance its constructor
            // installs. No transfer takes place.
            using (var radio = new RadioLine())
            {
                var form = new AdmsForm();
                form.Show();
                var dataForm = form.MdiChildren.OfType<DataForm>().Single();
                var grid = (DataGridView)dataForm.Controls["grid_Memory"];
                Assert.Equal(Database.MEM_CH_COUNT, grid.Rows.Count);
                // Column 1 holds the frequency in MHz and column 2 the name, both in row 4. The
                // buffer check at 496 shows that row 4 is stored at 4 * BaseMemory.SIZE.
                EditCell(grid, 1, 4, "145.5");
                EditCell(grid, 2, 4, "JA1ABC");
                // An edit marks the data as unsaved, and FileSave clears the mark.
                Assert.True(dataForm.IsSave);
                dataForm.FilePath = path;
                form.FileSave();
                Assert.False(dataForm.IsSave);
                form.Close();

                form = new AdmsForm();
                form.Show();
                dataForm = form.MdiChildren.OfType<DataForm>().Single();
                dataForm.OpenFile(path);
                grid = (DataGridView)dataForm.Controls["grid_Memory"];
                Assert.Equal("145.500000", grid[1, 4].Value);
                Assert.Equal("JA1ABC", grid[2, 4].Value);
                Assert.True(dataForm.IsSend);
                var memory = new BaseMemory();
                memory.Set(dataForm.GetDB().Buffer, 4 * BaseMemory.SIZE);
                Assert.Equal(145500000u, memory.OprFreq.Freq);
                form.Close();
            }
            File.Delete(path);
        }

        private static void EditCell(DataGridView grid, int column, int row, string text)
        {
            // BeginEdit and EndEdit commit the text through the grid's own editing path, as typing
            // would, rather than by setting the cell value directly.
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(false);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }
    }
}
