/*
 * Shows the MEM_CH_COUNT memory channels of a Database buffer in a grid and writes edits back into
 * it. Each channel is a BaseMemory record of BaseMemory.SIZE bytes placed after MEM_CH.address.
 * ReadChannel decodes it with Set, and an edit patches that record and encodes it back with Get at
 * the same offset. IsSave adds " *" to the localized title while there are unsaved changes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ADMS19
{
    /// <summary>
    /// メモリーチャンネルの表示・編集ウィンドウ（MDI子）
    /// </summary>
    public partial class DataForm : Form
    {
        /// <summary>
        /// Decimal keeps the conversion exact, for example 145500000 Hz / 1000000 = 145.500000 MHz.
        /// </summary>
        private const decimal HZ_PER_MHZ = 1000000m;

        private readonly Database db;
        private readonly string title;
        private bool isSave;

        /// <summary>
        /// 無線機へ書き込めるデータ（読込み・ファイルを開いた後）
        /// </summary>
        public bool IsSend { get; set; }

        /// <summary>
        /// ファイルに保存していない変更がある
        /// </summary>
        public bool IsSave
        {
            get => isSave;
            set
            {
                isSave = value;
                this.Text = title + (isSave ? " *" : "");
            }
        }

        /// <summary>
        /// 保存先のデータファイル（未保存なら null）
        /// </summary>
        public string FilePath { get; set; }

        public DataForm(Database db)
        {
            InitializeComponent();
            AdmsForm.ApplyStrings(this);
            // Captured after localization, so the " *" suffix is always added to the localized
            // title.
            this.title = this.Text;
            this.db = db;
            ShowBuffer();
        }

        public Database GetDB()
        {
            return db;
        }

        /// <summary>
        /// データファイル（メモリイメージそのもの）を読み込む
        /// </summary>
        public void OpenFile(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            // A longer file is cut to the buffer size, and a shorter one leaves the remaining
            // bytes as they were.
            Array.Copy(data, db.Buffer, Math.Min(data.Length, db.Buffer.Length));
            FilePath = path;
            // Lets menu_WriteData_Click send this data to the radio.
            IsSend = true;
            IsSave = false;
            ShowBuffer();
        }

        /// <summary>
        /// バッファのメモリーチャンネルを一覧に表示する
        /// </summary>
        public void ShowBuffer()
        {
            this.grid_Memory.Rows.Clear();
            for (int channel = 0; channel < Database.MEM_CH_COUNT; channel++)
            {
                // The first cell shows the 1-based channel number, while row index and channel
                // stay 0-based.
                this.grid_Memory.Rows.Add(new object[] { channel + 1 });
                ShowChannel(channel, ReadChannel(channel));
            }
        }

        private static int ChannelAddress(int channel)
        {
            // Channel n starts n records after MEM_CH.address, for example channel 2 at 2 ×
            // BaseMemory.SIZE.
            return (int)Database.MEM_CH.address + channel * BaseMemory.SIZE;
        }

        private BaseMemory ReadChannel(int channel)
        {
            BaseMemory memory = new BaseMemory();
            memory.Set(db.Buffer, ChannelAddress(channel));
            return memory;
        }

        private void ShowChannel(int channel, BaseMemory memory)
        {
            // Always six decimals with a '.' separator, regardless of the user's culture.
            this.grid_Memory[col_Frequency.Index, channel].Value = (memory.OprFreq.Freq / HZ_PER_MHZ).ToString("0.000000", CultureInfo.InvariantCulture);
            // The tag is UTF-16 big-endian, and trailing spaces and NULs are trimmed for display.
            this.grid_Memory[col_Name.Index, channel].Value = Encoding.BigEndianUnicode.GetString(memory.OprFreqTag.Tag).TrimEnd(' ', '\0');
        }

        /// <summary>
        /// 編集した周波数（MHz）・ネームをバッファに書き戻す。周波数として読めない値は元に戻す。
        /// </summary>
        private void grid_Memory_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            BaseMemory memory = ReadChannel(e.RowIndex);
            string text = Convert.ToString(this.grid_Memory[e.ColumnIndex, e.RowIndex].Value) ?? "";
            if (e.ColumnIndex == col_Frequency.Index)
            {
                // Only digits and one '.' are accepted. Unparsable text or more than uint.MaxValue
                // Hz keeps the old frequency, and the redisplay below restores it. The cast drops
                // fractions of a hertz, so 145.1234567 becomes 145123456.
                if (decimal.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal mhz) && mhz * HZ_PER_MHZ <= uint.MaxValue)
                {
                    memory.OprFreq.Freq = (uint)(mhz * HZ_PER_MHZ);
                }
            }
            else if (e.ColumnIndex == col_Name.Index)
            {
                // Encodes two bytes per character.
                memory.OprFreqTag.Tag = Encoding.BigEndianUnicode.GetBytes(text);
            }
            // The record is written back and marked unsaved even when nothing changed or the input
            // was rejected.
            memory.Get(db.Buffer, ChannelAddress(e.RowIndex));
            IsSave = true;
            // Redisplays the stored values, normalizing the frequency text, for example "145.5"
            // becomes "145.500000".
            ShowChannel(e.RowIndex, memory);
        }

        private void grid_Memory_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // 編集コントロールはセル間で再利用されるため、付け替える
            e.Control.KeyPress -= KeyPressCancel.txt_Freq_KeyPress;
            // Removing a handler that was never attached does nothing, so each editor ends up with
            // exactly one filter.
            e.Control.KeyPress -= KeyPressCancel.txt_MemoryName_KeyPress;
            if (this.grid_Memory.CurrentCell.ColumnIndex == col_Frequency.Index)
            {
                e.Control.KeyPress += KeyPressCancel.txt_Freq_KeyPress;
            }
            else
            {
                e.Control.KeyPress += KeyPressCancel.txt_MemoryName_KeyPress;
            }
        }
    }
}
