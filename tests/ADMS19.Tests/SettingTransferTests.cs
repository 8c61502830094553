/*
 * Reads settings from a simulated radio into the settings window, edits two fields, writes back
 * and checks what reaches the radio's file, then checks that switching the speed unit converts the
 * value without marking it as changed. Private controls are reached by reflection through Field,
 * and ChangedControlNums counts the edited controls.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ADMS19.Tests
{
    public class SettingTransferTests
    {
        /// <summary>
        /// The empty DPID entry is expected to be dropped, leaving two list items.
        /// </summary>
        private const string RADIO_SETTINGS = "010101=JA1ABC\n010201=123*#\n010301=HELLO\n020101=0\n020102=100\nDPID=ALL\nDPID=\nDPID=JR1XYZ\n";

        /// <summary>
        /// Looks up a private instance field of the form's own type by name and casts its value; a
        /// wrong name or type fails the test with an exception.
        /// </summary>
        private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        [Fact]
        public void ReadShowsTheRadiosValuesAndAWriteSendsOnlyTheChangedOnes()
        {
            using (var radio = new RadioLine(settings: RADIO_SETTINGS))
            {
                var form = new AdmsForm();
                form.Show();
                Assert.Equal(RadioLine.Text("COMPLETED"), RadioLine.Transfer(form, "menu_ReadSetting"));
                // Lets the queued window messages run so the settings child window appears before
                // it is looked up.
                Application.DoEvents();
                var setForm = form.MdiChildren.OfType<SetForm>().Single();
                Assert.Equal("JA1ABC", Field<TextBox>(setForm, "txt_MyCall").Text);
                Assert.Equal("123*#", Field<TextBox>(setForm, "txt_Dtmf").Text);
                Assert.Equal(100, Field<NumericUpDownWithState>(setForm, "num_Speed").Value);
                Assert.Equal(new[] { "ALL", "JR1XYZ" }, Field<ListBox>(setForm, "lst_DpId").Items.Cast<string>());
                // Values loaded from the radio do not count as edits.
                Assert.Equal(0, setForm.ChangedControlNums);

                Field<TextBox>(setForm, "txt_MyCall").Text = "JH2DEF";
                Field<TextBox>(setForm, "txt_OpeningMessage").Text = "WELCOME";
                Assert.Equal(2, setForm.ChangedControlNums);
                Assert.Equal(RadioLine.Text("COMPLETED"), RadioLine.Transfer(form, "menu_WriteSetting"));
                Application.DoEvents();
                // A completed write resets the edit count to zero.
                Assert.Equal(0, setForm.ChangedControlNums);
                string written = File.ReadAllText(radio.SettingsPath);
                // Written text is padded with trailing spaces to a fixed width, for example
                // JH2DEF, six characters, plus four spaces; the unedited entries keep their
                // earlier text in the radio's file.
                Assert.Contains("010101=JH2DEF    \n", written);
                Assert.Contains("010301=WELCOME         \n", written);
                Assert.Contains("010201=123*#\n", written);
                Assert.Contains("020102=100\n", written);
                form.Close();
            }
        }

        [Fact]
        public void SwitchingTheUnitConvertsTheSpeedWithoutCountingIt()
        {
            using (var setForm = new SetForm())
            {
                var speed = Field<NumericUpDownWithState>(setForm, "num_Speed");
                // Marking the change as coming from the up button makes the next value set count
                // as a user edit, giving the count of 1.
                speed.ChangedCtrl = NumericUpDownWithState.ChangedControl.E_UP_BUTTON;
                speed.Value = 161;
                Assert.Equal(1, setForm.ChangedControlNums);
                setForm.ApplyUnitSetting(SetForm.SpeedUnit.MPH);
                // 161 km/h becomes 100 mph, and switching back gives 161 again, while the count
                // stays at 1.
                Assert.Equal(100, speed.Value);
                setForm.ApplyUnitSetting(SetForm.SpeedUnit.KM_H);
                Assert.Equal(161, speed.Value);
                Assert.Equal(1, setForm.ChangedControlNums);
            }
        }
    }
}
