/*
 * Records which part of the spin control last started a change: up button, down button or a key in
 * its text box. Each override sets ChangedCtrl before calling the base, so ValueChanged handlers
 * can read the source.
 */
using System.Windows.Forms;

namespace ADMS19
{
    public partial class NumericUpDownWithState : NumericUpDown
    {
        public enum ChangedControl
        {
            E_NONE,
            E_UP_BUTTON,
            E_DOWN_BUTTON,
            E_TEXTBOX,
        }

        /// <summary>
        /// Holds E_NONE only until the first button press or key, and is never cleared afterwards.
        /// </summary>
        public ChangedControl ChangedCtrl { get; set; } = ChangedControl.E_NONE;

        public NumericUpDownWithState()
        {
            InitializeComponent();
        }

        public override void DownButton()
        {
            this.ChangedCtrl = ChangedControl.E_DOWN_BUTTON;
            base.DownButton();
        }

        public override void UpButton()
        {
            this.ChangedCtrl = ChangedControl.E_UP_BUTTON;
            base.UpButton();
        }

        protected override void OnTextBoxKeyDown(object source, KeyEventArgs e)
        {
            this.ChangedCtrl = ChangedControl.E_TEXTBOX;
            base.OnTextBoxKeyDown(source, e);
        }
    }
}
