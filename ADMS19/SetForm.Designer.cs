namespace ADMS19
{
    partial class SetForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_MyCall;
        private System.Windows.Forms.TextBox txt_MyCall;
        private System.Windows.Forms.Label lbl_Dtmf;
        private System.Windows.Forms.TextBox txt_Dtmf;
        private System.Windows.Forms.Label lbl_OpeningMessage;
        private System.Windows.Forms.TextBox txt_OpeningMessage;
        private System.Windows.Forms.Label lbl_SpeedUnit;
        private System.Windows.Forms.ComboBox cmb_SpeedUnit;
        private System.Windows.Forms.Label lbl_Speed;
        private NumericUpDownWithState num_Speed;
        private System.Windows.Forms.Label lbl_DpId;
        private System.Windows.Forms.ListBox lst_DpId;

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
            this.lbl_MyCall = new System.Windows.Forms.Label();
            this.txt_MyCall = new System.Windows.Forms.TextBox();
            this.lbl_Dtmf = new System.Windows.Forms.Label();
            this.txt_Dtmf = new System.Windows.Forms.TextBox();
            this.lbl_OpeningMessage = new System.Windows.Forms.Label();
            this.txt_OpeningMessage = new System.Windows.Forms.TextBox();
            this.lbl_SpeedUnit = new System.Windows.Forms.Label();
            this.cmb_SpeedUnit = new System.Windows.Forms.ComboBox();
            this.lbl_Speed = new System.Windows.Forms.Label();
            this.num_Speed = new ADMS19.NumericUpDownWithState();
            this.lbl_DpId = new System.Windows.Forms.Label();
            this.lst_DpId = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.num_Speed)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_MyCall
            // 
            this.lbl_MyCall.AutoSize = true;
            this.lbl_MyCall.Location = new System.Drawing.Point(12, 15);
            this.lbl_MyCall.Name = "lbl_MyCall";
            this.lbl_MyCall.Text = "My call";
            // 
            // txt_MyCall
            // 
            this.txt_MyCall.Location = new System.Drawing.Point(160, 12);
            this.txt_MyCall.MaxLength = 10;
            this.txt_MyCall.Name = "txt_MyCall";
            this.txt_MyCall.Size = new System.Drawing.Size(160, 19);
            this.txt_MyCall.TabIndex = 0;
            this.txt_MyCall.TextChanged += new System.EventHandler(this.setting_TextChanged);
            this.txt_MyCall.KeyPress += new System.Windows.Forms.KeyPressEventHandler(KeyPressCancel.txt_My_Call_KeyPress);
            // 
            // lbl_Dtmf
            // 
            this.lbl_Dtmf.AutoSize = true;
            this.lbl_Dtmf.Location = new System.Drawing.Point(12, 41);
            this.lbl_Dtmf.Name = "lbl_Dtmf";
            this.lbl_Dtmf.Text = "DTMF code";
            // 
            // txt_Dtmf
            // 
            this.txt_Dtmf.Location = new System.Drawing.Point(160, 38);
            this.txt_Dtmf.MaxLength = 16;
            this.txt_Dtmf.Name = "txt_Dtmf";
            this.txt_Dtmf.Size = new System.Drawing.Size(160, 19);
            this.txt_Dtmf.TabIndex = 1;
            this.txt_Dtmf.TextChanged += new System.EventHandler(this.setting_TextChanged);
            this.txt_Dtmf.KeyPress += new System.Windows.Forms.KeyPressEventHandler(KeyPressCancel.txt_Dtmf_KeyPress);
            // 
            // lbl_OpeningMessage
            // 
            this.lbl_OpeningMessage.AutoSize = true;
            this.lbl_OpeningMessage.Location = new System.Drawing.Point(12, 67);
            this.lbl_OpeningMessage.Name = "lbl_OpeningMessage";
            this.lbl_OpeningMessage.Text = "Opening message";
            // 
            // txt_OpeningMessage
            // 
            this.txt_OpeningMessage.Location = new System.Drawing.Point(160, 64);
            this.txt_OpeningMessage.Name = "txt_OpeningMessage";
            this.txt_OpeningMessage.Size = new System.Drawing.Size(160, 19);
            this.txt_OpeningMessage.TabIndex = 2;
            this.txt_OpeningMessage.TextChanged += new System.EventHandler(this.setting_TextChanged);
            this.txt_OpeningMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(KeyPressCancel.txt_OpeningMessage_KeyPress);
            // 
            // lbl_SpeedUnit
            // 
            this.lbl_SpeedUnit.AutoSize = true;
            this.lbl_SpeedUnit.Location = new System.Drawing.Point(12, 93);
            this.lbl_SpeedUnit.Name = "lbl_SpeedUnit";
            this.lbl_SpeedUnit.Text = "Speed unit";
            // 
            // cmb_SpeedUnit
            // 
            this.cmb_SpeedUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_SpeedUnit.Items.AddRange(new object[] {
            "km/h",
            "mph"});
            this.cmb_SpeedUnit.Location = new System.Drawing.Point(160, 90);
            this.cmb_SpeedUnit.Name = "cmb_SpeedUnit";
            this.cmb_SpeedUnit.Size = new System.Drawing.Size(160, 20);
            this.cmb_SpeedUnit.TabIndex = 3;
            this.cmb_SpeedUnit.SelectedIndexChanged += new System.EventHandler(this.cmb_SpeedUnit_SelectedIndexChanged);
            // 
            // lbl_Speed
            // 
            this.lbl_Speed.AutoSize = true;
            this.lbl_Speed.Location = new System.Drawing.Point(12, 119);
            this.lbl_Speed.Name = "lbl_Speed";
            this.lbl_Speed.Text = "Speed";
            // 
            // num_Speed
            // 
            this.num_Speed.Location = new System.Drawing.Point(160, 116);
            this.num_Speed.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.num_Speed.Name = "num_Speed";
            this.num_Speed.Size = new System.Drawing.Size(160, 19);
            this.num_Speed.TabIndex = 4;
            this.num_Speed.ValueChanged += new System.EventHandler(this.num_Speed_ValueChanged);
            // 
            // lbl_DpId
            // 
            this.lbl_DpId.AutoSize = true;
            this.lbl_DpId.Location = new System.Drawing.Point(12, 145);
            this.lbl_DpId.Name = "lbl_DpId";
            this.lbl_DpId.Text = "DP-ID list";
            // 
            // lst_DpId
            // 
            this.lst_DpId.ItemHeight = 12;
            this.lst_DpId.Location = new System.Drawing.Point(160, 145);
            this.lst_DpId.Name = "lst_DpId";
            this.lst_DpId.Size = new System.Drawing.Size(160, 124);
            this.lst_DpId.TabIndex = 5;
            // 
            // SetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 284);
            this.Controls.Add(this.lbl_MyCall);
            this.Controls.Add(this.txt_MyCall);
            this.Controls.Add(this.lbl_Dtmf);
            this.Controls.Add(this.txt_Dtmf);
            this.Controls.Add(this.lbl_OpeningMessage);
            this.Controls.Add(this.txt_OpeningMessage);
            this.Controls.Add(this.lbl_SpeedUnit);
            this.Controls.Add(this.cmb_SpeedUnit);
            this.Controls.Add(this.lbl_Speed);
            this.Controls.Add(this.num_Speed);
            this.Controls.Add(this.lbl_DpId);
            this.Controls.Add(this.lst_DpId);
            this.Name = "SetForm";
            this.Text = "Radio settings";
            ((System.ComponentModel.ISupportInitialize)(this.num_Speed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
