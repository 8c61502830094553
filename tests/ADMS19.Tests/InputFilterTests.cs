/*
 * Tests the KeyPressCancel key-press handlers by feeding characters one at a time through a
 * handler attached to a real TextBox. Whatever the handler leaves unhandled is appended as a
 * normal keystroke would be. Each assertion then compares the box's final text, so it shows which
 * keys a filter converts, which it drops and when it refuses input because of length.
 */
using System.Windows.Forms;
using Xunit;

namespace ADMS19.Tests
{
    public class InputFilterTests
    {
        /// <summary>
        /// Types each character through the handler and lets the text box take the keys it does not handle
        /// </summary>
        private static string Type(KeyPressEventHandler handler, string keys, string text = "", int maxLength = 32767)
        {
            // Assigning Text in code is not limited by MaxLength, so a refusal once the box is
            // full has to come from the handler itself (the last case of the first test).
            var box = new TextBox { Text = text, MaxLength = maxLength };
            box.SelectionStart = box.Text.Length;
            foreach (char key in keys)
            {
                var e = new KeyPressEventArgs(key);
                handler(box, e);
                if (!e.Handled)
                {
                    box.Text += e.KeyChar;
                    box.SelectionStart = box.Text.Length;
                }
            }
            return box.Text;
        }

        [Fact]
        public void TableFiltersConvertAndRejectByTheirColumn()
        {
            // Full-width ｊ and a are uppercased, @ and " are dropped, and full-width ガ becomes
            // half-width ｶﾞ.
            Assert.Equal("JA1/ｶﾞ", Type(KeyPressCancel.txt_My_Call_KeyPress, "ｊa1@/ガ\""));
            Assert.Equal("12AD*#", Type(KeyPressCancel.txt_Dtmf_KeyPress, "12adE*#"));
            Assert.Equal("AB1", Type(KeyPressCancel.txt_Aprs_CallSign_KeyPress, "ab*1"));
            Assert.Equal("AB*1", Type(KeyPressCancel.txt_Aprs_CallSign_With_Asterisk_KeyPress, "ab*1"));
            Assert.Equal("ABC", Type(KeyPressCancel.txt_My_Call_KeyPress, "D", "ABC", 3));
        }

        [Fact]
        public void CharacterRuleFiltersAcceptOnlyTheirSet()
        {
            // Here lowercase a is dropped rather than uppercased, unlike the table filters.
            Assert.Equal("A-1*", Type(KeyPressCancel.txt_GroupName_KeyPress, "Aa-1*/"));
            Assert.Equal("L12U", Type(KeyPressCancel.txt_CamChannelNumber_KeyPress, "l1x2u"));
            Assert.Equal("1AD", Type(KeyPressCancel.txt_PassWord_KeyPress, "1aed"));
            Assert.Equal("AB:", Type(KeyPressCancel.txt_AprsMsgGroup_KeyPress, "ab?:"));
            Assert.Equal("Hi 1", Type(KeyPressCancel.txt_AprsMsgText_KeyPress, "Hi |1~"));
            Assert.Equal("A?", Type(KeyPressCancel.txt_MsgReplyCallSign_KeyPress, "a?ｱ"));
        }

        [Fact]
        public void OpeningMessageStopsAtSixteenShiftJisBytesPlusOnePerSoundMark()
        {
            // 16 ASCII characters fill the 16 bytes. 日本語 takes 6 Shift_JIS bytes plus 10 letters,
            // so K is refused.
            Assert.Equal("ABCDEFGHIJKLMNOP", Type(KeyPressCancel.txt_OpeningMessage_KeyPress, "Q", "ABCDEFGHIJKLMNOP"));
            Assert.Equal("日本語ABCDEFGHIJ", Type(KeyPressCancel.txt_OpeningMessage_KeyPress, "K", "日本語ABCDEFGHIJ"));
            // ｶﾞ plus 14 letters is 16 single-byte characters, yet O is still accepted because ﾞ
            // allows one extra; P is then refused.
            Assert.Equal("ｶﾞABCDEFGHIJKLMNO", Type(KeyPressCancel.txt_OpeningMessage_KeyPress, "OP", "ｶﾞABCDEFGHIJKLMN"));
        }
    }
}
