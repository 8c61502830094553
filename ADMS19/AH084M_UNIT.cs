/*
 * Byte-sized unit numbers: MAIN, DISPLAY and DSP take the implicit values 0, 1 and 2.
 */
namespace ADMS19
{
    /// <summary>
    /// 無線機内のユニット番号。VEコマンドで1バイトとして送信する。
    /// </summary>
    public enum AH084M_UNIT : byte
    {
        MAIN,
        DISPLAY,
        DSP,
    }
}
