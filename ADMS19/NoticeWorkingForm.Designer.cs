using System;
using System.Drawing;
using System.Windows.Forms;

namespace ADMS19
{
    partial class NoticeWorkingForm
    {
        public static System.Collections.Concurrent.ConcurrentQueue<Rectangle> mainThreadLivingQueue;

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label lbl_Working;
        private Timer timer_Working;

        private Rectangle latestMainFormBounds;
        private Size defaultSize;
        private uint tickCount;

        public NoticeWorkingForm()
        {
            this.TopMost = true; //最前面表示
            this.ShowInTaskbar = false; //タスクバーに表示しない
            InitializeComponent();

            mainThreadLivingQueue = new System.Collections.Concurrent.ConcurrentQueue<Rectangle>();
        }

        private void NoticeWorkingForm_Load(object sender, EventArgs e)
        {
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            
            defaultSize = this.Size;
            latestMainFormBounds = new Rectangle(this.Left, this.Top, this.Width, this.Height);

            MoveOut();
        }

        private void MoveOut()
        {
            this.Opacity = 0;
            foreach (Screen screen in Screen.AllScreens)
            {
                this.Left = Math.Max(this.Left, screen.Bounds.Right);
                this.Top = Math.Max(this.Top, screen.Bounds.Bottom);
            }
            this.Size = new Size(0, 0);
        }

        private void GoBack()
        {
            this.Opacity = 1;
            this.Size = defaultSize;
            this.Left = latestMainFormBounds.Left + (latestMainFormBounds.Width - this.Width) / 2;
            this.Top = latestMainFormBounds.Top + (latestMainFormBounds.Height - this.Height) / 2;
        }

        private void timer_Working_Tick(object sender, EventArgs e)
        {
            if (mainThreadLivingQueue.Count <= 0)
            {
                if (10 > tickCount)
                {
                    tickCount++;
                    return;
                }
                else
                {
                    GoBack();
                }
            }
            else
            {
                while (0 < mainThreadLivingQueue.Count)
                {
                    mainThreadLivingQueue.TryDequeue(out this.latestMainFormBounds);
                }
                tickCount = 0;
                MoveOut();
            }

            if (1 > this.Opacity)
            {
                return;
            }

            string removeStr = ".";
            string addStr = "";
            for (int i = 0; i < tickCount % 10; i++)
            {
                addStr += removeStr;
            }

            this.lbl_Working.Text = this.lbl_Working.Text.Replace(removeStr, "");
            this.lbl_Working.Text += addStr;
            tickCount++;
        }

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
            this.lbl_Working = new System.Windows.Forms.Label();
            this.timer_Working = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbl_Working
            // 
            this.lbl_Working.AutoSize = true;
            this.lbl_Working.Location = new System.Drawing.Point(12, 9);
            this.lbl_Working.Name = "lbl_Working";
            this.lbl_Working.Size = new System.Drawing.Size(102, 12);
            this.lbl_Working.TabIndex = 0;
            this.lbl_Working.Text = "Just a moment..........";
            // 
            // timer_Working
            // 
            this.timer_Working.Enabled = true;
            this.timer_Working.Interval = 30;
            this.timer_Working.Tick += new System.EventHandler(this.timer_Working_Tick);
            // 
            // NoticeWorkingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ClientSize = new System.Drawing.Size(122, 28);
            this.Controls.Add(this.lbl_Working);
            this.Name = "NoticeWorkingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NoticeWorkingForm";
            this.Load += new System.EventHandler(this.NoticeWorkingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
