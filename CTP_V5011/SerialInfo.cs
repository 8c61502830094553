using System;

namespace CTP_V5011
{
    /// <summary>
    /// 序列埠識別資訊 (config.xml 內以 XML 保存)
    /// </summary>
    [Serializable()]
    public class SerialInfo
    {
        /// <summary>
        /// 序列埠名稱 (COM1, /dev/ttyUSB0 ...)
        /// </summary>
        public string PortName { get; set; }
    }
}
