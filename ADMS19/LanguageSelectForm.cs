/*
 * Shows a small dialog whose drop-down lists the given menu items by their Text, then stores the
 * chosen item in selectedLanguageItem when the form closes, for the caller to read after
 * ShowDialog. OK only calls Close, so the field is filled however the form is closed.
 */
using System;
using System.Windows.Forms;

namespace ADMS19
{
    public partial class LanguageSelectForm : Form
    {
        public ToolStripMenuItem selectedLanguageItem = null;

        public LanguageSelectForm()
            : this(null)
        {
        }

        public LanguageSelectForm(ToolStripItemCollection languageSelectMenus)
        {
            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterParent;

            // Flips the default-on boxes off.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;

            // With no collection the drop-down stays empty, so selectedLanguageItem ends up null.
            if (languageSelectMenus == null)
            {
                return;
            }

            this.cmb_Language.DataSource = languageSelectMenus;
            this.cmb_Language.DisplayMember = "Text";
        }

        private void LanguageSelectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every item in the collection must be a ToolStripMenuItem, or this cast throws.
            this.selectedLanguageItem = (ToolStripMenuItem)this.cmb_Language.SelectedItem;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
