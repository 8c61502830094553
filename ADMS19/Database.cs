/*
 * Holds the radio's memory image as one byte array laid out from address 0: 99 channel records,
 * one info byte per channel, then one home record. Static received* fields hold model code and
 * memory size values shared across instances. GetByteArrayFromNumericDatas packs mixed values
 * big-endian into a byte array.
 */
using System;

namespace ADMS19
{
    /// <summary>
    /// 無線機のメモリイメージ。Buffer のオフセットが無線機のアドレスと一致する。
    /// </summary>
    public class Database
    {
        /// <summary>
        /// 無線機メモリ上の領域
        /// </summary>
        public class MemoryBlock
        {
            public uint address;
            public uint usageBytes;

            public MemoryBlock(uint address, uint usageBytes)
            {
                this.address = address;
                this.usageBytes = usageBytes;
            }
        }

        /// <summary>
        /// メモリチャンネル数
        /// </summary>
        public const int MEM_CH_COUNT = 99;

        // メモリチャンネル、チャンネル情報、ホームチャンネルの順にアドレス0から並ぶ
        public static readonly MemoryBlock MEM_CH = new MemoryBlock(0, MEM_CH_COUNT * BaseMemory.SIZE);
        /// <summary>
        /// One info byte per channel, placed right after the last channel record.
        /// </summary>
        public static readonly MemoryBlock MEM_CH_INFO = new MemoryBlock(MEM_CH.address + MEM_CH.usageBytes, MEM_CH_COUNT);
        public static readonly MemoryBlock HOME = new MemoryBlock(MEM_CH_INFO.address + MEM_CH_INFO.usageBytes, BaseMemory.SIZE);
        /// <summary>
        /// With record size S this is 99S + 99 + S = 100S + 99 bytes.
        /// </summary>
        public static readonly uint TOTAL_MEMORY_USAGE = HOME.address + HOME.usageBytes;

        // 最初に受信した無線機の機種コードとメモリ容量（_tmp は確認中の値）
        public static string receivedModelCode;
        public static uint receivedMemoryUsage;
        public static string receivedModelCode_tmp;
        public static uint receivedMemoryUsage_tmp;

        public byte[] Buffer { get; }

        /// <summary>
        /// buffer の内容をコピーする。null や短い場合は残りを0で埋める。
        /// </summary>
        public Database(byte[] buffer)
        {
            // The buffer is always TOTAL_MEMORY_USAGE bytes, and longer input is cut off.
            Buffer = new byte[TOTAL_MEMORY_USAGE];
            if (buffer != null)
            {
                Array.Copy(buffer, Buffer, Math.Min(buffer.Length, Buffer.Length));
            }
        }

        /// <summary>
        /// 値をビッグエンディアンで書き込む。幅は型で決まる（byte:1, ushort/short:2, uint:4, byte[]:長さ分）
        /// </summary>
        public static void GetByteArrayFromNumericDatas(byte[] outputArr, int startIndex, params object[] values)
        {
            // Each value is written right after the previous one, and its width comes from its
            // runtime type.
            int index = startIndex;
            foreach (object value in values)
            {
                byte[] bytes;
                switch (value)
                {
                    case byte b: bytes = new byte[] { b }; break;
                    case ushort us: bytes = SerialProtocol.ConvertUInt32ToBigEndianBinary(us, 2).ToArray(); break;
                    // The cast keeps the two's-complement bits, so -1 is written as FF FF.
                    case short s: bytes = SerialProtocol.ConvertUInt32ToBigEndianBinary((ushort)s, 2).ToArray(); break;
                    case uint ui: bytes = SerialProtocol.ConvertUInt32ToBigEndianBinary(ui, 0).ToArray(); break;
                    case byte[] arr: bytes = arr; break;
                    // Any other type throws, including int, so numeric literals must be cast. A
                    // null value gives a null message.
                    default: throw new ArgumentException(value?.GetType().Name);
                }
                // outputArr must have room from index onward, or Array.Copy throws.
                Array.Copy(bytes, 0, outputArr, index, bytes.Length);
                index += bytes.Length;
            }
        }
    }
}
