namespace ADMS19
{
    partial class AdmsForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Timer timer_Living;
        private System.Windows.Forms.ToolStripMenuItem menu_File;
        private System.Windows.Forms.ToolStripMenuItem menu_FileOpen;
        private System.Windows.Forms.ToolStripMenuItem menu_FileSave;
        private System.Windows.Forms.ToolStripMenuItem menu_Exit;
        private System.Windows.Forms.ToolStripMenuItem menu_Communication;
        private System.Windows.Forms.ToolStripMenuItem menu_ReadData;
        private System.Windows.Forms.ToolStripMenuItem menu_WriteData;
        private System.Windows.Forms.ToolStripMenuItem menu_ReadSetting;
        private System.Windows.Forms.ToolStripMenuItem menu_WriteSetting;
        private System.Windows.Forms.ToolStripMenuItem menu_ComPort;
        private System.Windows.Forms.ToolStripMenuItem menu_Language;
        private System.Windows.Forms.ToolStripMenuItem menu_Japanese;
        private System.Windows.Forms.ToolStripMenuItem menu_English;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.timer_Living = new System.Windows.Forms.Timer(this.components);
            this.menu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_FileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_FileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Communication = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ReadData = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_WriteData = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ReadSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_WriteSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ComPort = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Language = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Japanese = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_English = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_File,
            this.menu_Communication,
            this.menu_Language});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // menu_File
            // 
            this.menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_FileOpen,
            this.menu_FileSave,
            this.menu_Exit});
            this.menu_File.Name = "menu_File";
            this.menu_File.Text = "File";
            // 
            // menu_FileOpen
            // 
            this.menu_FileOpen.Enabled = false;
            this.menu_FileOpen.Name = "menu_FileOpen";
            this.menu_FileOpen.Text = "Open...";
            this.menu_FileOpen.Click += new System.EventHandler(this.menu_FileOpen_Click);
            // 
            // menu_FileSave
            // 
            this.menu_FileSave.Name = "menu_FileSave";
            this.menu_FileSave.Text = "Save";
            this.menu_FileSave.Click += new System.EventHandler(this.menu_FileSave_Click);
            // 
            // menu_Exit
            // 
            this.menu_Exit.Name = "menu_Exit";
            this.menu_Exit.Text = "Exit";
            this.menu_Exit.Click += new System.EventHandler(this.menu_Exit_Click);
            // 
            // menu_Communication
            // 
            this.menu_Communication.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_ReadData,
            this.menu_WriteData,
            this.menu_ReadSetting,
            this.menu_WriteSetting,
            this.menu_ComPort});
            this.menu_Communication.Name = "menu_Communication";
            this.menu_Communication.Text = "Communication";
            // 
            // menu_ReadData
            // 
            this.menu_ReadData.Name = "menu_ReadData";
            this.menu_ReadData.Text = "Read data from radio";
            this.menu_ReadData.Click += new System.EventHandler(this.menu_ReadData_Click);
            // 
            // menu_WriteData
            // 
            this.menu_WriteData.Enabled = false;
            this.menu_WriteData.Name = "menu_WriteData";
            this.menu_WriteData.Text = "Write data to radio";
            this.menu_WriteData.Click += new System.EventHandler(this.menu_WriteData_Click);
            // 
            // menu_ReadSetting
            // 
            this.menu_ReadSetting.Name = "menu_ReadSetting";
            this.menu_ReadSetting.Text = "Read settings from radio";
            this.menu_ReadSetting.Click += new System.EventHandler(this.menu_ReadSetting_Click);
            // 
            // menu_WriteSetting
            // 
            this.menu_WriteSetting.Name = "menu_WriteSetting";
            this.menu_WriteSetting.Text = "Write settings to radio";
            this.menu_WriteSetting.Click += new System.EventHandler(this.menu_WriteSetting_Click);
            // 
            // menu_ComPort
            // 
            this.menu_ComPort.Name = "menu_ComPort";
            this.menu_ComPort.Text = "COM port settings...";
            this.menu_ComPort.Click += new System.EventHandler(this.menu_ComPort_Click);
            // 
            // menu_Language
            // 
            this.menu_Language.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Japanese,
            this.menu_English});
            this.menu_Language.Name = "menu_Language";
            this.menu_Language.Text = "Language";
            // 
            // menu_Japanese
            // 
            this.menu_Japanese.Name = "menu_Japanese";
            this.menu_Japanese.Text = "日本語";
            this.menu_Japanese.Click += new System.EventHandler(this.menu_LanguageItem_Click);
            // 
            // menu_English
            // 
            this.menu_English.Name = "menu_English";
            this.menu_English.Text = "English";
            this.menu_English.Click += new System.EventHandler(this.menu_LanguageItem_Click);
            // 
            // timer_Living
            // 
            this.timer_Living.Enabled = true;
            this.timer_Living.Interval = 100;
            this.timer_Living.Tick += new System.EventHandler(this.timer_Living_Tick);
            // 
            // AdmsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AdmsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ADMS-19";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AdmsForm_FormClosed);
            this.Shown += new System.EventHandler(this.AdmsForm_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
