namespace ADMS19
{
    partial class DataForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView grid_Memory;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Channel;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Frequency;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Name;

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
            this.grid_Memory = new System.Windows.Forms.DataGridView();
            this.col_Channel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Frequency = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Memory)).BeginInit();
            this.SuspendLayout();
            // 
            // grid_Memory
            // 
            this.grid_Memory.AllowUserToAddRows = false;
            this.grid_Memory.AllowUserToDeleteRows = false;
            this.grid_Memory.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Channel,
            this.col_Frequency,
            this.col_Name});
            this.grid_Memory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_Memory.Location = new System.Drawing.Point(0, 0);
            this.grid_Memory.Name = "grid_Memory";
            this.grid_Memory.RowHeadersVisible = false;
            this.grid_Memory.Size = new System.Drawing.Size(420, 400);
            this.grid_Memory.TabIndex = 0;
            this.grid_Memory.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_Memory_CellEndEdit);
            this.grid_Memory.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grid_Memory_EditingControlShowing);
            // 
            // col_Channel
            // 
            this.col_Channel.HeaderText = "CH";
            this.col_Channel.Name = "col_Channel";
            this.col_Channel.ReadOnly = true;
            this.col_Channel.Width = 50;
            // 
            // col_Frequency
            // 
            this.col_Frequency.HeaderText = "Frequency (MHz)";
            this.col_Frequency.MaxInputLength = 11;
            this.col_Frequency.Name = "col_Frequency";
            this.col_Frequency.Width = 150;
            // 
            // col_Name
            // 
            this.col_Name.HeaderText = "Name";
            this.col_Name.MaxInputLength = 12;
            this.col_Name.Name = "col_Name";
            this.col_Name.Width = 200;
            // 
            // DataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 400);
            this.ControlBox = false;
            this.Controls.Add(this.grid_Memory);
            this.Name = "DataForm";
            this.Text = "Memory channels";
            ((System.ComponentModel.ISupportInitialize)(this.grid_Memory)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
