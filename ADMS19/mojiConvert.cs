/*
 * Character helpers for text input: one converts full-width characters to half-width, one
 * uppercases ASCII letters, and the rest test whether a character is allowed in a given field. The
 * tests compare plain ASCII ranges, so full-width letters and digits fail them unless converted
 * first.
 */
using System.Text;

namespace ADMS19
{
    /// <summary>
    /// 入力文字の変換と判定
    /// </summary>
    public static class mojiConvert
    {
        /// <summary>
        /// 全角カナ（半角カナ U+FF61～U+FF9F と同じ並び）
        /// </summary>
        private const string FULL_KANA = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";
        /// <summary>
        /// FULL_KANA index i maps to the half-width character U+FF61 + i.
        /// </summary>
        private const char HALF_KANA_FIRST = '\uFF61';
        private const char FULL_ASCII_FIRST = '\uFF01';
        private const char FULL_ASCII_LAST = '\uFF5E';
        /// <summary>
        /// Full-width U+FF01 to U+FF5E sit exactly 0xFEE0 above '!' to '~'. Example: 'Ａ' (U+FF21)
        /// minus 0xFEE0 is 'A' (U+0041).
        /// </summary>
        private const int FULL_ASCII_OFFSET = 0xFEE0;

        /// <summary>
        /// 全角の英数字・記号・カナを半角にする。濁音・半濁音は2文字（例: ガ → ｶﾞ）になる。
        /// </summary>
        public static string CnvToHalfChar(char c)
        {
            if (FULL_ASCII_FIRST <= c && c <= FULL_ASCII_LAST)
            {
                return ((char)(c - FULL_ASCII_OFFSET)).ToString();
            }
            // The ideographic space lies outside that block, so it is mapped on its own.
            if (c == '\u3000')
            {
                return " ";
            }
            StringBuilder result = new StringBuilder();
            // 濁点・半濁点を結合文字に分けてから1文字ずつ置き換える
            foreach (char part in c.ToString().Normalize(NormalizationForm.FormD))
            {
                // Combining voiced marks become the spacing marks in FULL_KANA. Example: 'ガ'
                // splits into 'カ' (index 21) and U+3099 (index 61 as '゛'), giving U+FF76 and
                // U+FF9E.
                char kana = part == '\u3099' ? '゛' : part == '\u309A' ? '゜' : part;
                int index = FULL_KANA.IndexOf(kana);
                // Characters not in the table pass through unchanged, so a voiced hiragana keeps
                // its base letter followed by a half-width mark.
                result.Append(index < 0 ? part : (char)(HALF_KANA_FIRST + index));
            }
            return result.ToString();
        }

        /// <summary>
        /// 英小文字を大文字にする
        /// </summary>
        public static char CnvToUppercase(char c)
        {
            return ('a' <= c && c <= 'z') ? (char)(c - 'a' + 'A') : c;
        }

        /// <summary>
        /// パスワード: 0～9、A～D
        /// </summary>
        public static bool IsPW(char c)
        {
            return IsDigit(c) || ('A' <= c && c <= 'D');
        }

        /// <summary>
        /// APRSメッセージ本文: 表示可能なASCII（「|」「~」「{」を除く）
        /// </summary>
        public static bool IsAprsMsgText(char c)
        {
            return IsAsciiCode(c) && c != '|' && c != '~' && c != '{';
        }

        /// <summary>
        /// APRSメッセージグループ: A～Z、0～9、「:」
        /// </summary>
        public static bool IsAprsMsgGroup(char c)
        {
            return IsUpper(c) || IsDigit(c) || c == ':';
        }

        /// <summary>
        /// 表示可能なASCII（スペース～「~」）
        /// </summary>
        public static bool IsAsciiCode(char c)
        {
            return ' ' <= c && c <= '~';
        }

        /// <summary>
        /// グループ名: A～Z、0～9、「*」「-」
        /// </summary>
        public static bool IsGroupName(char c)
        {
            return IsUpper(c) || IsDigit(c) || c == '*' || c == '-';
        }

        /// <summary>
        /// チャンネル番号: 0～9、「L」「U」
        /// </summary>
        public static bool IsChannelNumber(char c)
        {
            return IsDigit(c) || c == 'L' || c == 'U';
        }

        private static bool IsDigit(char c)
        {
            return '0' <= c && c <= '9';
        }

        private static bool IsUpper(char c)
        {
            return 'A' <= c && c <= 'Z';
        }
    }
}
