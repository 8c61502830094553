/*
 * Names the four kinds of serial transfer: data or settings, sent or received.
 */
namespace ADMS19
{
    /// <summary>
    /// 通信の種類
    /// </summary>
    public enum SerialCommunicationType
    {
        DataReceive,
        DataSend,
        SettingSend,
        SettingReceive,
    }
}
