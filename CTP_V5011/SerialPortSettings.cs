using System;
using System.Linq;
using System.Reflection;

namespace CTP_V5011
{
    /// <summary>
    /// 對外(序列埠DevicesStatus.具備 判定功能 ; 其餘Class在做序列埠、資訊定義時宣告)
    /// </summary>
    [Serializable()]
    public class SerialPortSettings
    {
        /// <summary>
        /// 識別序列埠裝置(由系統連線賦予index)
        /// </summary>
        public SerialInfo PortInfo { get; set; }
        public string BaudRate { get; set; }         //Baud Rate : 與 Atten 通訊的 Bits per second rate
        public string Parity { get; set; }           //Parity : 檢查同位的方式
        public string DataBits { get; set; }         //Data Bits : 與 Atten 通訊的 每個 Byte 中的 Data Bits 數
        public string StopBits { get; set; }         //Stop Bits : 與 Atten 通訊的 每個 Byte 中的 Stop Bits 數
        /// <summary>
        /// 取消，因為是0/1/2 68HC12的訊號(對應)
        /// </summary>
        public string Handshake { get { return string.Empty; } set { } }
        public bool RtsEnabled { get; set; }
        public string BaudRateSearchTestCommand { get; set; }
        public decimal BaudRateSearchIntervalMs { get; set; }
        public bool DtrEnabled { get; set; }//To CC2340

        public SerialPortSettings()
        { 
            // PortInfo starts non-null, so a fresh instance reports missing settings only through
            // its null string properties.
            PortInfo = new SerialInfo(); 
        }
   
        public bool IsNotSettingData
        {
            get
            {
                // Reflection over every public instance property except this one; a null value
                // counts as missing. Handshake always returns an empty string, and decimal and
                // bool properties can never be null, so only PortInfo and the string settings can
                // make this true.
                return GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.Name != nameof(IsNotSettingData))
                    .Any(p => p.GetValue(this) == null);
            }
        }
    }
}
