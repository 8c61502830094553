/*
 * Runs the main MDI window. The constructor sets the UI culture from the saved language, builds
 * the menus and localizes them by control name, fills in a default model code, and opens a
 * DataForm over a Database seeded from the default file. File menu items go to that DataForm.
 * Communication items go through RunSerialProtocol, which shows each SerialProtocol as a modal
 * dialog and disposes it afterwards; setting transfers first create or reuse a SetForm. A language
 * change saves the settings and closes the window with isReopening set, so ApplicationStarting
 * stays true. A 100 ms timer posts the window bounds to NoticeWorkingForm's queue as a sign that
 * the UI thread is alive.
 */
using System;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ADMS19
{
    /// <summary>
    /// メインウィンドウ（MDI親）
    /// </summary>
    public partial class AdmsForm : Form
    {
        /// <summary>
        /// ユーザーが終了するまで true。true のまま閉じた場合は、選択した言語で開き直す。
        /// </summary>
        public static bool ApplicationStarting = true;

        /// <summary>
        /// Mono (libgdiplus) は全スレッドで1つの Pango フォントマップを共有し、処理中通知ウィンドウのスレッドと
        /// 同時に文字を測ると壊れるため、通知ウィンドウが作られるまで（最大5秒）待ってから、このスレッドで
        /// 画面のフォント（日本語の代替フォントも）を読み込んでおく。
        /// </summary>
        static AdmsForm()
        {
            // SpinUntil gives up after 5000 ms and returns false, and the font loading below still
            // runs in that case.
            SpinWait.SpinUntil(() => NoticeWorkingForm.mainThreadLivingQueue != null || !Program.NOTICE_WORKING_THREAD.IsAlive, 5000);
            // Covers the default font, a bold variant of it and the menu font, which are the fonts
            // the menus and grids draw with.
            foreach (System.Drawing.Font font in new[] { Control.DefaultFont, new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold), System.Drawing.SystemFonts.MenuFont })
            {
                // Measuring one Latin and one Japanese character loads the font and its fallback
                // on this thread. The measured size and height are discarded.
                TextRenderer.MeasureText("A日", font);
                font.GetHeight();
            }
        }

        /// <summary>
        /// Pairs of display text and pattern separated by '|'. The open and save dialogs both use
        /// it.
        /// </summary>
        private const string DATA_FILE_FILTER = "ADMS-19 data (*.dat)|*.dat|All files (*.*)|*.*";

        /// <summary>
        /// GetString looks up CurrentUICulture and returns null for a missing key, so the culture
        /// must be set before ApplyStrings runs.
        /// </summary>
        private static readonly ResourceManager STRINGS = new ResourceManager("ADMS19.Strings", typeof(AdmsForm).Assembly);

        /// <summary>
        /// Created once in the constructor and kept for the window's lifetime, unlike setForm,
        /// which is recreated after the user closes it.
        /// </summary>
        private readonly DataForm dataForm;
        private SetForm setForm;
        /// <summary>
        /// Set only by SelectLanguage when the language really changes, and read in
        /// AdmsForm_FormClosed.
        /// </summary>
        private bool isReopening;

        public AdmsForm()
        {
            // 画面の文字列とSerialProtocolのメッセージを設定言語で読み込む
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Instance.Language == Settings.lngJPN ? "ja-JP" : "en-US");
            // Controls and their Name values exist only after InitializeComponent, so ApplyStrings
            // must come after it.
            InitializeComponent();
            ApplyStrings(this);
            // Exactly one language item is checked, and any value other than lngJPN counts as
            // English.
            this.menu_Japanese.Checked = Settings.Instance.Language == Settings.lngJPN;
            this.menu_English.Checked = !this.menu_Japanese.Checked;

            // Both null and empty model codes are replaced.
            if (string.IsNullOrEmpty(Settings.Instance.ModelCode))
            {
                Settings.Instance.ModelCode = Settings.DEFAULT_MODEL_CODE;
            }

            // DefaultFile yields default.dat or zeros, and Database copies that into a buffer of
            // exactly TOTAL_MEMORY_USAGE bytes.
            dataForm = new DataForm(new Database(new DefaultFile().DefaultBuffer));
            dataForm.MdiParent = this;
            dataForm.Show();
        }

        /// <summary>
        /// コントロールとメニューの文字列を、名前をキーにして Strings リソースから設定する
        /// </summary>
        internal static void ApplyStrings(Control control)
        {
            // A missing resource key keeps the designer text. Child controls are walked
            // recursively.
            control.Text = STRINGS.GetString(control.Name) ?? control.Text;
            foreach (Control child in control.Controls)
            {
                ApplyStrings(child);
            }
            // Menu items are ToolStripItems, not Controls, so the Controls walk does not reach
            // them and they are handled here.
            if (control is MenuStrip menu)
            {
                foreach (ToolStripItem item in menu.Items)
                {
                    ApplyStrings(item);
                }
            }
            // Column headers are keyed by the column Name, for example col_Frequency.
            if (control is DataGridView grid)
            {
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    column.HeaderText = STRINGS.GetString(column.Name) ?? column.HeaderText;
                }
            }
        }

        /// <summary>
        /// Recurses into DropDownItems, so nested items such as menu_Japanese under menu_Language
        /// are localized too.
        /// </summary>
        private static void ApplyStrings(ToolStripItem item)
        {
            item.Text = STRINGS.GetString(item.Name) ?? item.Text;
            if (item is ToolStripMenuItem menuItem)
            {
                foreach (ToolStripItem child in menuItem.DropDownItems)
                {
                    ApplyStrings(child);
                }
            }
        }

        #region メニュー: ファイル
        /// <summary>
        /// The designer starts this item disabled; it only becomes usable once this is called.
        /// </summary>
        public void EnableFileOpen()
        {
            this.menu_FileOpen.Enabled = true;
        }

        /// <summary>
        /// Write data starts disabled in the designer, and menu_WriteData_Click also requires
        /// dataForm.IsSend.
        /// </summary>
        public void EnableComWrite()
        {
            this.menu_WriteData.Enabled = true;
        }

        /// <summary>
        /// データをファイルに保存する。ファイル名が無い場合は保存先を尋ねる。
        /// </summary>
        public void FileSave()
        {
            // With no path yet, the user picks one. Cancelling returns without writing and leaves
            // IsSave unchanged.
            if (string.IsNullOrEmpty(dataForm.FilePath))
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = DATA_FILE_FILTER })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    dataForm.FilePath = dialog.FileName;
                }
            }
            // Writes the whole memory image, then clears the unsaved mark, which removes the " *"
            // from the title.
            File.WriteAllBytes(dataForm.FilePath, dataForm.GetDB().Buffer);
            dataForm.IsSave = false;
        }

        private void menu_FileOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = DATA_FILE_FILTER })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // OpenFile also records the path and sets IsSend, so a later Save overwrites
                    // that file.
                    dataForm.OpenFile(dialog.FileName);
                }
            }
        }

        private void menu_FileSave_Click(object sender, EventArgs e)
        {
            FileSave();
        }

        private void menu_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region メニュー: 通信
        private void menu_ReadData_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the transfer window closes, so the grid is refreshed from
            // the buffer only after the read has finished.
            RunSerialProtocol(new SerialProtocol(this, dataForm, false));
            dataForm.ShowBuffer();
        }

        private void menu_WriteData_Click(object sender, EventArgs e)
        {
            // Nothing happens when IsSend is false.
            if (dataForm.IsSend)
            {
                RunSerialProtocol(new SerialProtocol(this, dataForm, true));
            }
        }

        private void menu_ReadSetting_Click(object sender, EventArgs e)
        {
            RunSettingCommunication(SerialCommunicationType.SettingReceive);
        }

        private void menu_WriteSetting_Click(object sender, EventArgs e)
        {
            RunSettingCommunication(SerialCommunicationType.SettingSend);
        }

        private void menu_ComPort_Click(object sender, EventArgs e)
        {
            // This protocol only hosts the port settings dialog and is disposed right after it
            // closes.
            using (SerialProtocol protocol = new SerialProtocol(this, this.ActiveMdiChild, false))
            {
                ShowComPortDialog(protocol);
            }
        }

        private static void ShowComPortDialog(SerialProtocol protocol)
        {
            protocol.SettingDialogShow();
            // Settings are saved however the dialog was closed.
            Settings.SaveToXmlFile();
        }

        private void RunSettingCommunication(SerialCommunicationType type)
        {
            // Closing the SetForm disposes it, so a new one is created and attached to this
            // window.
            if (setForm == null || setForm.IsDisposed)
            {
                setForm = new SetForm();
                setForm.MdiParent = this;
                setForm.Show();
            }
            // Commands are prepared before the transfer starts, with true meaning send.
            setForm.PrepareCommands(type == SerialCommunicationType.SettingSend);
            RunSerialProtocol(new SerialProtocol(this, setForm, type));
        }

        /// <summary>
        /// ポート未設定なら先に設定ダイアログを出し、送受信ウィンドウをモーダルで表示して通信する
        /// </summary>
        private void RunSerialProtocol(SerialProtocol protocol)
        {
            // The using block disposes the protocol even when the dialog throws.
            using (protocol)
            {
                // An unconfigured port gets the settings dialog first. Communication then proceeds
                // with whatever that dialog left.
                if (Settings.Instance.SerialPortSettings.IsNotSettingData)
                {
                    ShowComPortDialog(protocol);
                }
                // DoWork が BeginInvoke するため、ウィンドウ作成後に開始する
                protocol.Shown += (s, ev) => protocol.Run();
                // Modal, so this menu handler returns only when the transfer window closes.
                protocol.ShowDialog(this);
            }
        }
        #endregion

        #region メニュー: 言語
        private void menu_LanguageItem_Click(object sender, EventArgs e)
        {
            // Any sender other than menu_English selects Japanese.
            SelectLanguage(sender == this.menu_English ? Settings.lngENG : Settings.lngJPN);
        }

        /// <summary>
        /// 言語を保存し、変わった場合はその言語で開き直す
        /// </summary>
        private void SelectLanguage(int language)
        {
            // The comparison is taken before the overwrite. Settings are saved even when the
            // choice is unchanged.
            bool isChanged = language != Settings.Instance.Language;
            Settings.Instance.Language = language;
            Settings.SaveToXmlFile();
            if (isChanged)
            {
                // isReopening must be set before Close, because FormClosed reads it to decide
                // whether to clear ApplicationStarting.
                isReopening = true;
                this.Close();
            }
        }
        #endregion

        private void AdmsForm_Shown(object sender, EventArgs e)
        {
            // The language prompt appears only on the first run.
            if (!Settings.Instance.IsFirstExecute)
            {
                return;
            }
            using (LanguageSelectForm form = new LanguageSelectForm(this.menu_Language.DropDownItems))
            {
                form.ShowDialog(this);
                // Cleared before SelectLanguage, so its SaveToXmlFile call persists the flag as
                // well.
                Settings.Instance.IsFirstExecute = false;
                // A dialog closed without a choice leaves selectedLanguageItem unequal to
                // menu_English and so maps to Japanese. Picking the current language saves
                // settings without reopening.
                SelectLanguage(form.selectedLanguageItem == this.menu_English ? Settings.lngENG : Settings.lngJPN);
            }
        }

        private void AdmsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A language-change close leaves ApplicationStarting true; any other close clears it.
            if (!isReopening)
            {
                ApplicationStarting = false;
            }
        }

        /// <summary>
        /// UIスレッドが動いていることを処理中通知ウィンドウに知らせる
        /// </summary>
        private void timer_Living_Tick(object sender, EventArgs e)
        {
            // The ?. skips posting while the queue has not been created.
            NoticeWorkingForm.mainThreadLivingQueue?.Enqueue(this.Bounds);
        }
    }
}
