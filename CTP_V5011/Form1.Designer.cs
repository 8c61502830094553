namespace CTP_V5011
{
    partial class Form1
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_Port;
        private System.Windows.Forms.ComboBox cmb_Port;
        private System.Windows.Forms.Label lbl_BaudRate;
        private System.Windows.Forms.ComboBox cmb_BaudRate;
        private System.Windows.Forms.Label lbl_Parity;
        private System.Windows.Forms.ComboBox cmb_Parity;
        private System.Windows.Forms.Label lbl_DataBits;
        private System.Windows.Forms.ComboBox cmb_DataBits;
        private System.Windows.Forms.Label lbl_StopBits;
        private System.Windows.Forms.ComboBox cmb_StopBits;
        private System.Windows.Forms.CheckBox chk_Rts;
        private System.Windows.Forms.CheckBox chk_Dtr;
        private System.Windows.Forms.Label lbl_TestCommand;
        private System.Windows.Forms.TextBox txt_TestCommand;
        private System.Windows.Forms.Label lbl_Interval;
        private System.Windows.Forms.NumericUpDown num_Interval;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                port.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_Port = new System.Windows.Forms.Label();
            this.cmb_Port = new System.Windows.Forms.ComboBox();
            this.lbl_BaudRate = new System.Windows.Forms.Label();
            this.cmb_BaudRate = new System.Windows.Forms.ComboBox();
            this.lbl_Parity = new System.Windows.Forms.Label();
            this.cmb_Parity = new System.Windows.Forms.ComboBox();
            this.lbl_DataBits = new System.Windows.Forms.Label();
            this.cmb_DataBits = new System.Windows.Forms.ComboBox();
            this.lbl_StopBits = new System.Windows.Forms.Label();
            this.cmb_StopBits = new System.Windows.Forms.ComboBox();
            this.chk_Rts = new System.Windows.Forms.CheckBox();
            this.chk_Dtr = new System.Windows.Forms.CheckBox();
            this.lbl_TestCommand = new System.Windows.Forms.Label();
            this.txt_TestCommand = new System.Windows.Forms.TextBox();
            this.lbl_Interval = new System.Windows.Forms.Label();
            this.num_Interval = new System.Windows.Forms.NumericUpDown();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.num_Interval)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Port
            // 
            this.lbl_Port.AutoSize = true;
            this.lbl_Port.Location = new System.Drawing.Point(12, 15);
            this.lbl_Port.Name = "lbl_Port";
            this.lbl_Port.Text = "COM Port";
            // 
            // cmb_Port
            // 
            this.cmb_Port.Location = new System.Drawing.Point(130, 12);
            this.cmb_Port.Name = "cmb_Port";
            this.cmb_Port.Size = new System.Drawing.Size(180, 20);
            this.cmb_Port.TabIndex = 0;
            // 
            // lbl_BaudRate
            // 
            this.lbl_BaudRate.AutoSize = true;
            this.lbl_BaudRate.Location = new System.Drawing.Point(12, 41);
            this.lbl_BaudRate.Name = "lbl_BaudRate";
            this.lbl_BaudRate.Text = "Baud Rate";
            // 
            // cmb_BaudRate
            // 
            this.cmb_BaudRate.Location = new System.Drawing.Point(130, 38);
            this.cmb_BaudRate.Name = "cmb_BaudRate";
            this.cmb_BaudRate.Size = new System.Drawing.Size(180, 20);
            this.cmb_BaudRate.TabIndex = 1;
            this.cmb_BaudRate.Text = "38400";
            // 
            // lbl_Parity
            // 
            this.lbl_Parity.AutoSize = true;
            this.lbl_Parity.Location = new System.Drawing.Point(12, 67);
            this.lbl_Parity.Name = "lbl_Parity";
            this.lbl_Parity.Text = "Parity";
            // 
            // cmb_Parity
            // 
            this.cmb_Parity.Location = new System.Drawing.Point(130, 64);
            this.cmb_Parity.Name = "cmb_Parity";
            this.cmb_Parity.Size = new System.Drawing.Size(180, 20);
            this.cmb_Parity.TabIndex = 2;
            this.cmb_Parity.Text = "None";
            // 
            // lbl_DataBits
            // 
            this.lbl_DataBits.AutoSize = true;
            this.lbl_DataBits.Location = new System.Drawing.Point(12, 93);
            this.lbl_DataBits.Name = "lbl_DataBits";
            this.lbl_DataBits.Text = "Data Bits";
            // 
            // cmb_DataBits
            // 
            this.cmb_DataBits.Items.AddRange(new object[] { "7", "8" });
            this.cmb_DataBits.Location = new System.Drawing.Point(130, 90);
            this.cmb_DataBits.Name = "cmb_DataBits";
            this.cmb_DataBits.Size = new System.Drawing.Size(180, 20);
            this.cmb_DataBits.TabIndex = 3;
            this.cmb_DataBits.Text = "8";
            // 
            // lbl_StopBits
            // 
            this.lbl_StopBits.AutoSize = true;
            this.lbl_StopBits.Location = new System.Drawing.Point(12, 119);
            this.lbl_StopBits.Name = "lbl_StopBits";
            this.lbl_StopBits.Text = "Stop Bits";
            // 
            // cmb_StopBits
            // 
            this.cmb_StopBits.Location = new System.Drawing.Point(130, 116);
            this.cmb_StopBits.Name = "cmb_StopBits";
            this.cmb_StopBits.Size = new System.Drawing.Size(180, 20);
            this.cmb_StopBits.TabIndex = 4;
            this.cmb_StopBits.Text = "One";
            // 
            // chk_Rts
            // 
            this.chk_Rts.AutoSize = true;
            this.chk_Rts.Location = new System.Drawing.Point(130, 142);
            this.chk_Rts.Name = "chk_Rts";
            this.chk_Rts.TabIndex = 5;
            this.chk_Rts.Text = "RTS";
            // 
            // chk_Dtr
            // 
            this.chk_Dtr.AutoSize = true;
            this.chk_Dtr.Location = new System.Drawing.Point(210, 142);
            this.chk_Dtr.Name = "chk_Dtr";
            this.chk_Dtr.TabIndex = 6;
            this.chk_Dtr.Text = "DTR";
            // 
            // lbl_TestCommand
            // 
            this.lbl_TestCommand.AutoSize = true;
            this.lbl_TestCommand.Location = new System.Drawing.Point(12, 171);
            this.lbl_TestCommand.Name = "lbl_TestCommand";
            this.lbl_TestCommand.Text = "Test Command";
            // 
            // txt_TestCommand
            // 
            this.txt_TestCommand.Location = new System.Drawing.Point(130, 168);
            this.txt_TestCommand.Name = "txt_TestCommand";
            this.txt_TestCommand.Size = new System.Drawing.Size(180, 19);
            this.txt_TestCommand.TabIndex = 7;
            this.txt_TestCommand.Text = "ID";
            // 
            // lbl_Interval
            // 
            this.lbl_Interval.AutoSize = true;
            this.lbl_Interval.Location = new System.Drawing.Point(12, 197);
            this.lbl_Interval.Name = "lbl_Interval";
            this.lbl_Interval.Text = "Interval (ms)";
            // 
            // num_Interval
            // 
            this.num_Interval.Location = new System.Drawing.Point(130, 194);
            this.num_Interval.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.num_Interval.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.num_Interval.Name = "num_Interval";
            this.num_Interval.Size = new System.Drawing.Size(180, 19);
            this.num_Interval.TabIndex = 8;
            this.num_Interval.Value = new decimal(new int[] { 300, 0, 0, 0 });
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(130, 226);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(85, 23);
            this.btn_OK.TabIndex = 9;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(225, 226);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(85, 23);
            this.btn_Cancel.TabIndex = 10;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(324, 262);
            this.Controls.Add(this.lbl_Port);
            this.Controls.Add(this.cmb_Port);
            this.Controls.Add(this.lbl_BaudRate);
            this.Controls.Add(this.cmb_BaudRate);
            this.Controls.Add(this.lbl_Parity);
            this.Controls.Add(this.cmb_Parity);
            this.Controls.Add(this.lbl_DataBits);
            this.Controls.Add(this.cmb_DataBits);
            this.Controls.Add(this.lbl_StopBits);
            this.Controls.Add(this.cmb_StopBits);
            this.Controls.Add(this.chk_Rts);
            this.Controls.Add(this.chk_Dtr);
            this.Controls.Add(this.lbl_TestCommand);
            this.Controls.Add(this.txt_TestCommand);
            this.Controls.Add(this.lbl_Interval);
            this.Controls.Add(this.num_Interval);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "COM Port Settings";
            ((System.ComponentModel.ISupportInitialize)(this.num_Interval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
