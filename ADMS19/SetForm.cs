/*
 * Radio settings window that reads and writes each setting as a fixed-length command value. The
 * constructor maps each control to a category string and a byte length. User edits set an item's
 * Changed flag through the control event handlers, while isApplying and the speed control's
 * ChangedCtrl state keep updates made by code from counting. PrepareCommands on the UI thread
 * fills a locked queue; another thread takes entries with GetSettingCommandInfo until it gets an
 * IsEnd marker and hands each result to SetSettingCommandResult, which applies it on the UI
 * thread. Speed is held in km/h in speedKmh and only converted for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ADMS19
{
    /// <summary>
    /// 無線機の設定ウィンドウ（MDI子）。各設定は EX コマンドのカテゴリと値の長さを持つ。
    /// </summary>
    public partial class SetForm : Form
    {
        public enum SpeedUnit
        {
            KM_H,
            MPH,
        }

        /// <summary>
        /// 1件の EX コマンド（または受信結果）
        /// </summary>
        public class SettingCommandInfo
        {
            /// <summary>
            /// "LL-MM-SS"
            /// </summary>
            public string CatCategory { get; }
            /// <summary>
            /// Holds the padded value bytes when sending, stays empty when asking for a read, and
            /// holds the reply bytes in a result.
            /// </summary>
            public List<byte> Datas { get; }
            /// <summary>
            /// 受信する値の長さ（送信時は0）
            /// </summary>
            public int RecvDataLen { get; }
            /// <summary>
            /// True only on the marker that GetSettingCommandInfo returns once the queue is empty;
            /// that marker's category and Datas are null.
            /// </summary>
            public bool IsEnd { get; }

            /// <summary>
            /// 受信結果
            /// </summary>
            public SettingCommandInfo(string catCategory, List<byte> datas) : this(catCategory, datas, 0, false)
            {
            }

            public SettingCommandInfo(string catCategory, List<byte> datas, int recvDataLen, bool isEnd)
            {
                CatCategory = catCategory;
                Datas = datas;
                RecvDataLen = recvDataLen;
                IsEnd = isEnd;
            }
        }

        /// <summary>
        /// 設定項目。Changed はユーザーが前回の読込み・書込み後に変更したか。
        /// </summary>
        private class SettingItem
        {
            public string CatCategory;
            public int Length;
            public Control Control;
            public bool Changed;
        }

        private const decimal KM_PER_MILE = 1.609344m;
        /// <summary>
        /// Every value is encoded with this, so each Length limit counts Shift_JIS bytes, not
        /// characters.
        /// </summary>
        private static readonly Encoding SJIS = Encoding.GetEncoding("Shift_JIS");

        private readonly List<SettingItem> settingItems;
        /// <summary>
        /// The UI thread fills it and another thread drains it, so every access locks on the queue
        /// itself.
        /// </summary>
        private readonly Queue<SettingCommandInfo> commandQueue = new Queue<SettingCommandInfo>();
        /// <summary>
        /// 無線機が保持する速度（km/h）
        /// </summary>
        private int speedKmh;
        /// <summary>
        /// プログラムがコントロールに値を設定している間は true（変更として数えない）
        /// </summary>
        private bool isApplying;

        public SetForm()
        {
            InitializeComponent();
            AdmsForm.ApplyStrings(this);
            // This order is the order in which commands are queued. Sends are padded or cut to
            // Length, and reads ask for Length bytes.
            settingItems = new List<SettingItem>
            {
                new SettingItem { CatCategory = "01-01-01", Length = 10, Control = this.txt_MyCall },
                new SettingItem { CatCategory = "01-02-01", Length = 16, Control = this.txt_Dtmf },
                new SettingItem { CatCategory = "01-03-01", Length = 16, Control = this.txt_OpeningMessage },
                new SettingItem { CatCategory = "02-01-01", Length = 1, Control = this.cmb_SpeedUnit },
                new SettingItem { CatCategory = "02-01-02", Length = 3, Control = this.num_Speed },
            };
            // Selecting the default unit fires SelectedIndexChanged; isApplying keeps that from
            // marking the unit as a user change.
            isApplying = true;
            this.cmb_SpeedUnit.SelectedIndex = (int)SpeedUnit.KM_H;
            isApplying = false;
        }

        public int CatCategoryNums => settingItems.Count;

        /// <summary>
        /// Counts items whose Changed flag is set, which is the number of commands a send queues.
        /// </summary>
        public int ChangedControlNums => settingItems.Count(item => item.Changed);

        /// <summary>
        /// A selection of -1 (nothing selected) is read as km/h.
        /// </summary>
        public SpeedUnit CurrentSpeedUnit => (SpeedUnit)Math.Max(0, this.cmb_SpeedUnit.SelectedIndex);

        /// <summary>
        /// 速度を指定の単位で表示する。変更としては数えない。
        /// </summary>
        public void ApplyUnitSetting(SpeedUnit unit)
        {
            // E_NONE makes num_Speed_ValueChanged return early, so the conversion neither marks a
            // change nor overwrites speedKmh. Example: 100 km/h shows as Math.Round(100 /
            // 1.609344) = 62 mph.
            this.num_Speed.ChangedCtrl = NumericUpDownWithState.ChangedControl.E_NONE;
            this.num_Speed.Value = unit == SpeedUnit.MPH ? Math.Round(speedKmh / KM_PER_MILE) : speedKmh;
        }

        public void UpdateDpIdList(List<string> dpIdList)
        {
            this.lst_DpId.Items.Clear();
            this.lst_DpId.Items.AddRange(dpIdList.ToArray());
        }

        /// <summary>
        /// 通信前に（UIスレッドで）コマンドを用意する。読込みは全項目、書込みは変更した項目のみ。
        /// </summary>
        public void PrepareCommands(bool isSend)
        {
            lock (commandQueue)
            {
                // Clearing first drops any entries still queued from an earlier exchange.
                commandQueue.Clear();
                foreach (SettingItem item in settingItems.Where(item => !isSend || item.Changed))
                {
                    commandQueue.Enqueue(isSend
                        ? new SettingCommandInfo(item.CatCategory, GetValueBytes(item), 0, false)
                        : new SettingCommandInfo(item.CatCategory, new List<byte>(), item.Length, false));
                }
            }
        }

        /// <summary>
        /// 次のコマンド（ワーカースレッドから呼ばれる）。無くなったら IsEnd。
        /// </summary>
        public SettingCommandInfo GetSettingCommandInfo()
        {
            lock (commandQueue)
            {
                // An empty queue yields a new end marker on each call instead of throwing.
                return commandQueue.Count > 0 ? commandQueue.Dequeue() : new SettingCommandInfo(null, null, 0, true);
            }
        }

        /// <summary>
        /// コマンドの結果を UI スレッドで反映する（ワーカースレッドから呼ばれる）
        /// </summary>
        public void SetSettingCommandResult(SettingCommandInfo result)
        {
            // BeginInvoke posts the update to the UI thread without blocking the caller. First
            // throws if no item has the result's category.
            BeginInvoke(new Action(() =>
            {
                SettingItem item = settingItems.First(setting => setting.CatCategory == result.CatCategory);
                // Changed is cleared even for a send result with empty Datas, so the next send
                // does not queue this item again.
                item.Changed = false;
                if (result.Datas.Count > 0)
                {
                    // Trimming removes the space padding that GetValueBytes adds.
                    ApplyValue(item, SJIS.GetString(result.Datas.ToArray()).TrimEnd(' '));
                }
            }));
        }

        private List<byte> GetValueBytes(SettingItem item)
        {
            string text = item.Control.Text;
            // The unit is sent as its index digit, and the speed always as km/h zero-padded to
            // Length. Example: 62 mph typed gives speedKmh 100, sent as "100"; 5 km/h is sent as
            // "005".
            if (item.Control == this.cmb_SpeedUnit)
            {
                text = this.cmb_SpeedUnit.SelectedIndex.ToString();
            }
            else if (item.Control == this.num_Speed)
            {
                text = speedKmh.ToString("D" + item.Length);
            }
            // Bytes past Length are dropped and the rest is padded with spaces; "JA1ABC" at length
            // 10 becomes its 6 bytes plus 4 spaces.
            List<byte> bytes = SJIS.GetBytes(text).Take(item.Length).ToList();
            bytes.AddRange(Enumerable.Repeat((byte)' ', item.Length - bytes.Count));
            return bytes;
        }

        private void ApplyValue(SettingItem item, string text)
        {
            isApplying = true;
            if (item.Control == this.cmb_SpeedUnit)
            {
                this.cmb_SpeedUnit.SelectedIndex = int.Parse(text);
            }
            else if (item.Control == this.num_Speed)
            {
                // The reply speed is taken as km/h and then shown in the selected unit.
                speedKmh = int.Parse(text);
                ApplyUnitSetting(CurrentSpeedUnit);
            }
            else
            {
                item.Control.Text = text;
            }
            isApplying = false;
        }

        private void MarkChanged(object control)
        {
            if (!isApplying)
            {
                // First throws if the sender is not one of the setting controls.
                settingItems.First(item => item.Control == control).Changed = true;
            }
        }

        private void setting_TextChanged(object sender, EventArgs e)
        {
            MarkChanged(sender);
        }

        private void cmb_SpeedUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            MarkChanged(sender);
            // The redisplay in the new unit isn't counted as a change because ApplyUnitSetting
            // sets E_NONE first.
            ApplyUnitSetting(CurrentSpeedUnit);
        }

        private void num_Speed_ValueChanged(object sender, EventArgs e)
        {
            // プログラムによる変更（単位の切替えなど）は数えない
            if (this.num_Speed.ChangedCtrl == NumericUpDownWithState.ChangedControl.E_NONE)
            {
                return;
            }
            // Edits shown in mph are stored back as km/h. Example: 50 mph gives
            // Math.Round(80.4672) = 80.
            speedKmh = (int)(CurrentSpeedUnit == SpeedUnit.MPH ? Math.Round(this.num_Speed.Value * KM_PER_MILE) : this.num_Speed.Value);
            MarkChanged(sender);
        }
    }
}
