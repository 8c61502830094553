/*
 * Runs one serial exchange with a connected device from a small progress dialog: either a block
 * transfer between device memory and a Database buffer, or a sequence of setting commands driven
 * by a SetForm. The nested CatCommand classes only describe each frame as a list of field byte
 * sizes, from which offsets and expected reply lengths are summed. The SendCatCommand* methods
 * build the bytes, send them through the client, wait for a reply and check it. Run starts a
 * BackgroundWorker whose DoWork opens the port, checks the device with A1 and A2, then loops over
 * memory blocks or setting commands while reporting progress. Each reply wait is bounded by a
 * timer that only sets isTimeout; most failures set errorMessage and throw, DoWork then reports
 * the sentinel 1000, and RunWorkerCompleted does its follow-up work only after a report of exactly
 * 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace ADMS19
{
    public class SerialProtocol : System.Windows.Forms.Form
    {
        //----messege_Info----//
        private readonly string TIMEOUTERRMESSAGE;
        /// <summary>
        /// These texts are loaded from the ADMS19.Strings resources in the constructor; the send
        /// methods copy one into errorMessage just before throwing, and ProgressChanged shows it.
        /// </summary>
        private readonly string CHECKSUMERRMESSAGE;
        private readonly string FORMATERRMESSAGE;
        private readonly string COMPLETEDMESSAGE;
        private readonly string SENDMESSAGE;
        private readonly string RECVMESSAGE;
        private readonly string CPUTYPERRMESSAGE;
        private readonly string UNEXPECTEDERRORMESSAGE;

        /// <summary>
        /// Timer intervals in milliseconds for startToTimer; DoWork uses TO13SEC per exchange and
        /// WorkSettingCommunication uses TO05SEC per setting command.
        /// </summary>
        const int TO01SEC = 1000;
        const int TO02SEC = 2000;
        const int TO05SEC = 5000;
        const int TO07SEC = 7000;
        const int TO13SEC = 13000;

        //----constant used at data----//
        const int RSVSIZE = 256;
        const int CMDDATASIZE = 131;//CALREQ command data(160) + Reserve(04) = 164-33
        /// <summary>
        /// Progress sentinel above 100: ProgressChanged treats any value over 100 as an error and
        /// shows errorMessage instead of a percentage.
        /// </summary>
        const int ERRORTHROW = 1000;

        const int BAUD_RATE_SEARCH_RETRY = 3;

        /// <summary>
        /// Largest A0 payload per frame; GetCatCommandA0Base also pads every write frame to exactly
        /// this many data bytes.
        /// </summary>
        const int A0_DATA_UNIT = 1024;
        //====================//
        //******************************************************
        //フィールド
        //******************************************************

        private readonly SerialCommunicationType serialCommunicationType;

        //クライアント
        private CTP_V5011.Form1 client;

        /// <summary>
        /// Set to true on the timer's Elapsed thread and read by the polling loop on the worker
        /// thread; startToTimer and stopToTimer both reset it to false.
        /// </summary>
        private bool isTimeout;

        /// <summary>
        /// Holds the specific failure text; DoWork's catch keeps it when set and falls back to the
        /// exception's own message only when it is null or empty.
        /// </summary>
        private string errorMessage;
        /// <summary>
        /// Captured from Settings in the constructor and written back to
        /// Settings.Instance.ModelCode after a completed DataReceive.
        /// </summary>
        private string tmpModelCode;
        private uint tmpMemoryUsage;

        /// <summary>
        /// Becomes true only when ProgressChanged receives exactly 100; RunWorkerCompleted and
        /// IsWorkCompleted depend on it.
        /// </summary>
        private bool IsComp;

        private ResourceManager resources;

        //フォーム情報
        private AdmsForm aform;
        /// <summary>
        /// The form that opened the dialog; it is cast to DataForm for data transfers and to
        /// SetForm for setting exchanges.
        /// </summary>
        private Form cActiveForm;
        /// <summary>
        /// Source and destination buffer for block transfers; it is assigned only for data
        /// communication types.
        /// </summary>
        private Database db;
        //タイマー
        private System.Timers.Timer myTimer;

        //コントロール
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_BerCancel;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label lbl_percentage;

        private static readonly uint BUFDATASIZE = Database.TOTAL_MEMORY_USAGE;

        /// <summary>
        /// Blocks moved by DoWork, in this order; the sum of their usageBytes is the progress
        /// denominator.
        /// </summary>
        private static readonly Database.MemoryBlock[] A0_TARGET_MEMORY_BLOCK_ARR = new Database.MemoryBlock[] { Database.MEM_CH, Database.MEM_CH_INFO, Database.HOME };

        /// <summary>
        /// Membership lists tested by IsDataCommunication, IsSettingCommunication and
        /// IsReceiveCommunication; DataReceive is in both the data and the receive lists, so it
        /// selects recvData.
        /// </summary>
        private static readonly SerialCommunicationType[] dataCommunicationTypes = new SerialCommunicationType[] { SerialCommunicationType.DataReceive, SerialCommunicationType.DataSend };
        private static readonly SerialCommunicationType[] settingCommunicationTypes = new SerialCommunicationType[] { SerialCommunicationType.SettingSend, SerialCommunicationType.SettingReceive };
        private static readonly SerialCommunicationType[] receiveCommunicationTypes = new SerialCommunicationType[] { SerialCommunicationType.DataReceive, SerialCommunicationType.SettingReceive };


        public const int ONE_BYTE_BITS = 8;
        private const uint FULL_BITS_32 = 0xffffffff;
        private const ushort FULL_BITS_16 = 0xffff;
        private const byte FULL_BITS_8 = 0xff;

        /// <summary>
        /// Returned by sendData so that a send adds no bytes to the per-block collection in DoWork.
        /// </summary>
        private static readonly byte[] EMPTY_BYTE_SET = new byte[] { };

        /// <summary>
        /// With the shown constants this is min(1024, 1024) = 1024.
        /// </summary>
        private static ushort BASIC_A0_DATA_UNIT => (ushort)Math.Min(A0_DATA_UNIT, CatCommandA0Set.DATA_BYTE_SIZE_MIN_MAX.Item2);
        /// <summary>
        /// Size of the last frame of a block: the remainder of usageBytes over the unit, or a full
        /// unit when it divides evenly. For 2500 bytes this gives 2500 % 1024 = 452; for 2048 bytes
        /// the remainder 0 becomes 1024.
        /// </summary>
        private static ushort GetFinalA0DataUnit(Database.MemoryBlock memoryBlock)
        {
            //Block最終送受信の際のDataUnit
            ushort finalDataUnit = (ushort)(memoryBlock.usageBytes % BASIC_A0_DATA_UNIT);
            if (finalDataUnit <= 0)
            {
                finalDataUnit = BASIC_A0_DATA_UNIT;
            }
            return finalDataUnit;
        }

        /// <summary>
        /// Number of frames for a block, rounded up: 2500 bytes gives 2500 / 1024 = 2 plus 1 for
        /// the remainder, so 3 frames of 1024, 1024 and 452 bytes. A block of 0 bytes needs 0
        /// frames.
        /// </summary>
        private static int GetA0DataCommunicationTimes(Database.MemoryBlock memoryBlock)
        {
            //送受信回数
            int communicationTimes = (int)(memoryBlock.usageBytes / BASIC_A0_DATA_UNIT);
            if (memoryBlock.usageBytes % BASIC_A0_DATA_UNIT != 0)
            {
                communicationTimes += 1;
            }
            return communicationTimes;
        }

        /// <summary>
        /// データ送受信メソッド（送信/受信で切り替え）
        /// </summary>
        private Func<uint, ushort, byte[]> DataCommunication
        {
            // Picks the per-frame transfer used by DoWork: null for the setting types, recvData
            // for DataReceive and sendData for DataSend. Both take an absolute device address and
            // a byte count.
            get
            {
                Func<uint, ushort, byte[]> communication = null;
                if (!IsDataCommunication)
                {
                    return communication;
                }
                communication = sendData;
                if (IsReceiveCommunication)
                {
                    communication = recvData;
                }
                return communication;
            }
        }

        private bool IsDataCommunication => dataCommunicationTypes.Contains(serialCommunicationType);

        private bool IsSettingCommunication => settingCommunicationTypes.Contains(serialCommunicationType);

        private bool IsReceiveCommunication => receiveCommunicationTypes.Contains(serialCommunicationType);

        private bool IsTimeout
        {
            get { return isTimeout; }
            set { isTimeout = value; }
        }

        /// <summary>
        /// Lets the caller check, after the dialog closes, whether a report of 100 was received.
        /// </summary>
        public bool IsWorkCompleted => IsComp;

        #region A0
        /// <summary>
        /// Shared A0 frame prefix of 2 name bytes, 1 kind byte ('W' or 'R') and 1 key byte, 4 bytes
        /// in all; subclasses append their own fields after base.CommandDataLengthLine.
        /// </summary>
        public abstract class CatCommandA0Base : CatCommand
        {
            public const string COMMAND_NAME = "A0";

            public const char WRITE = 'W';
            public const char READ = 'R';

            public abstract char COMMAND_KIND { get; }

            public const int COMMAND_NAME_BYTE_SIZE = 2;
            public const int COMMAND_KIND_BYTE_SIZE = 1;
            public const int RAND_BYTE_SIZE = 1;

            protected static readonly List<int> commandDataLengthLine = new List<int> {
                COMMAND_NAME_BYTE_SIZE,
                COMMAND_KIND_BYTE_SIZE,
                RAND_BYTE_SIZE
            };

            protected override List<int> CommandDataLengthLine => commandDataLengthLine;
        }

        public class CatCommandA0Read : CatCommandA0Base
        {
            /// <summary>
            /// Field order of the read request; each value is an index into CommandDataLengthLine
            /// for GetCommandDataIndex.
            /// </summary>
            public enum DataLine
            {
                COMMAND_NAME,
                COMMAND_KIND,
                RAND,
                EA,
                LEN,
                BCC,
                TERMINATOR
            }
            public override char COMMAND_KIND => READ;

            public const int EA_BYTE_SIZE = 3;
            public const int LEN_BYTE_SIZE = 2;

            public CatCommandA0Read() : base() { }

            /// <summary>
            /// Adds address (3), length (2), check byte (1) and terminator (1) to the 4-byte
            /// prefix, 11 in all; a new list is built on each call so the shared static prefix list
            /// is left unchanged.
            /// </summary>
            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    List<int> baseCommandDataLengthLine = new List<int>(base.CommandDataLengthLine);
                    baseCommandDataLengthLine.AddRange(new int[]
                    {
                        EA_BYTE_SIZE,
                        LEN_BYTE_SIZE,
                        BCC_BYTE_SIZE,
                        TERMINATOR_BYTE_SIZE
                    });
                    return baseCommandDataLengthLine;
                }
            }

            /// <summary>
            /// Expected reply to a read: it inherits the A0Set layout with a full 1024-byte data
            /// field, so GetCommandFullDataSize gives 2+1+1+3+2+1024+1+1 = 1035 and the data starts
            /// at offset 9.
            /// </summary>
            public class Answer : CatCommandA0Set
            {
                public override char COMMAND_KIND => READ;

                public const int ACK_BYTE_SIZE = 1;
                public const byte ACK = 0x06;

                public Answer() : base()
                {
                    this.dataSize = DATA_BYTE_SIZE_MIN_MAX.Item2;
                }
            }
        }

        public class CatCommandA0Set : CatCommandA0Base
        {
            public enum DataLine
            {
                COMMAND_NAME,
                COMMAND_KIND,
                RAND,
                EA,
                LEN,
                DATA,
                BCC,
                TERMINATOR
            }

            /// <summary>
            /// Allowed payload range 1..1024; Item2 also caps BASIC_A0_DATA_UNIT.
            /// </summary>
            public static readonly Tuple<int, int> DATA_BYTE_SIZE_MIN_MAX = new Tuple<int, int>(1, A0_DATA_UNIT);
            public override char COMMAND_KIND => WRITE;

            public const int EA_BYTE_SIZE = 3;
            public const int LEN_BYTE_SIZE = 2;

            /// <summary>
            /// Size of the DATA field in the layout; changing it moves the offsets of the check
            /// byte and terminator but not of the fields before DATA.
            /// </summary>
            public int dataSize;

            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    List<int> baseCommandDataLengthLine = new List<int>(base.CommandDataLengthLine);
                    baseCommandDataLengthLine.AddRange(new List<int>
                    {
                        EA_BYTE_SIZE,
                        LEN_BYTE_SIZE,
                        dataSize,
                        BCC_BYTE_SIZE,
                        TERMINATOR_BYTE_SIZE
                    });
                    return baseCommandDataLengthLine;
                }
            }

            public CatCommandA0Set() : base()
            {
                this.dataSize = DATA_BYTE_SIZE_MIN_MAX.Item2;
            }

            public CatCommandA0Set(int dataSize) : base()
            {
                this.dataSize = dataSize;
            }

            /// <summary>
            /// Expected reply to a write: name, kind, key, one encoded ACK byte, check byte and
            /// terminator, 7 bytes. Its DataLine hides the inherited one, so RAND = 2 gives offset
            /// 3 and ACK offset 4.
            /// </summary>
            public class Answer : CatCommandA0Read
            {
                public new enum DataLine
                {
                    COMMAND_NAME,
                    COMMAND_KIND,
                    RAND,
                    ACK,
                    BCC,
                    TERMINATOR
                }

                public override char COMMAND_KIND => READ;

                public const int ACK_BYTE_SIZE = 1;
                public const byte ACK = 0x06;

                protected override List<int> CommandDataLengthLine
                {
                    get
                    {
                        return new List<int>
                        {
                            COMMAND_NAME_BYTE_SIZE,
                            COMMAND_KIND_BYTE_SIZE,
                            RAND_BYTE_SIZE,
                            ACK_BYTE_SIZE,
                            BCC_BYTE_SIZE,
                            TERMINATOR_BYTE_SIZE
                        };
                    }
                }

                public Answer()
                {

                }
            }
        }
        #endregion

        #region A1
        /// <summary>
        /// Request layout of name, check byte and terminator; SendCatCommandA1 builds the actual
        /// bytes itself.
        /// </summary>
        public class CatCommandA1 : CatCommand
        {
            public const string COMMAND_NAME = "A1";

            public static readonly int COMMAND_NAME_BYTE_SIZE = COMMAND_NAME.Length;

            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    return new List<int>
                    {
                        COMMAND_NAME_BYTE_SIZE,
                        BCC_BYTE_SIZE,
                        TERMINATOR_BYTE_SIZE
                    };
                }
            }

            /// <summary>
            /// Reply layout of 2+1+3+1+1 = 8 bytes, with the key at offset 2 and the 3-byte memory
            /// usage at offset 3.
            /// </summary>
            public class Answer : CatCommand
            {
                public enum DataLine
                {
                    COMMAND_NAME,
                    RAND,
                    MEMORY_USAGE,
                    BCC,
                    TERMINATOR
                }

                public const int RAND_BYTE_SIZE = 1;

                public const int MEMORY_USAGE_BYTE_SIZE = 3;

                protected override List<int> CommandDataLengthLine
                {
                    get
                    {
                        return new List<int>
                        {
                            CatCommandA1.COMMAND_NAME_BYTE_SIZE,
                            RAND_BYTE_SIZE,
                            MEMORY_USAGE_BYTE_SIZE,
                            BCC_BYTE_SIZE,
                            TERMINATOR_BYTE_SIZE
                        };
                    }
                }
            }
        }
        #endregion

        #region A2
        public class CatCommandA2 : CatCommand
        {
            public const string COMMAND_NAME = "A2";

            public static readonly int COMMAND_NAME_BYTE_SIZE = COMMAND_NAME.Length;

            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    return new List<int>
                    {
                        COMMAND_NAME_BYTE_SIZE,
                        BCC_BYTE_SIZE,
                        TERMINATOR_BYTE_SIZE
                    };
                }
            }

            /// <summary>
            /// Reply layout of 2+1+6+2+1+1 = 13 bytes, with the key at offset 2, the model code at
            /// offset 3 and the 2-byte value at offset 9.
            /// </summary>
            public class Answer : CatCommand
            {
                public enum DataLine
                {
                    COMMAND_NAME,
                    RAND,
                    MODEL_CODE,
                    MTX_PTN,
                    BCC,
                    TERMINATOR
                }

                public const int RAND_BYTE_SIZE = 1;
                public const int MODEL_CODE_BYTE_SIZE = 6;

                public const int MTX_PTN_BYTE_SIZE = 2;

                protected override List<int> CommandDataLengthLine
                {
                    get
                    {
                        return new List<int>
                        {
                            CatCommandA2.COMMAND_NAME_BYTE_SIZE,
                            RAND_BYTE_SIZE,
                            MODEL_CODE_BYTE_SIZE,
                            MTX_PTN_BYTE_SIZE,
                            BCC_BYTE_SIZE,
                            TERMINATOR_BYTE_SIZE
                        };
                    }
                }

            }
        }
        #endregion

        #region DGDP
        /// <summary>
        /// The layout lists the 4 name bytes and a terminator; SendCatCommandDGDP sends only the
        /// name bytes.
        /// </summary>
        public class CatCommandDGDP : CatCommand
        {
            public const string COMMAND_NAME = "DGDP";

            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    return new List<int>
                    {
                        COMMAND_NAME.Length,
                        TERMINATOR_BYTE_SIZE
                    };
                }
            }

            /// <summary>
            /// The reply is 4 name bytes followed by 0xF5 = 245 data bytes, 249 in all; the data
            /// holds a 4-byte header and then up to 24 entries of 10 bytes, which uses 244 of the
            /// 245 bytes.
            /// </summary>
            public class Answer : CatCommand
            {
                public const int HEADER_BYTE_SIZE = 4;
                public const int ENTRY_BYTE_SIZE = 10;
                public const int MAX_ENTRY_COUNT = 24;
                public const int DATA_BYTE_SIZE = 0xF5;

                protected override List<int> CommandDataLengthLine
                {
                    get
                    {
                        return new List<int>
                        {
                            COMMAND_NAME.Length,
                            DATA_BYTE_SIZE
                        };
                    }
                }
            }
        }

        #endregion

        #region VE
        /// <summary>
        /// The request is the 2 name bytes plus one unit byte; SendCatCommandVE sends only those 3
        /// bytes.
        /// </summary>
        public class CatCommandVE : CatCommand
        {
            public const string COMMAND_NAME = "VE";

            public static readonly int COMMAND_NAME_BYTE_SIZE = COMMAND_NAME.Length;

            public const int SELECTED_UNIT_BYTE_SIZE = 1;    // unit

            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    return new List<int>
                    {
                        COMMAND_NAME_BYTE_SIZE,
                        SELECTED_UNIT_BYTE_SIZE,
                        TERMINATOR_BYTE_SIZE
                    };
                }
            }

            /// <summary>
            /// Reply of 2+1+4+1 = 8 bytes; the 4 version characters start at offset 3.
            /// </summary>
            public class Answer : CatCommand
            {
                public enum DataLine
                {
                    COMMAND_NAME,
                    SELECTED_UNIT,
                    VERSION_INFO,
                    TERMINATOR
                }

                public const int VERSION_INFO_BYTE_SIZE = 4;   // バージョン情報

                protected override List<int> CommandDataLengthLine
                {
                    get
                    {
                        return new List<int>
                        {
                            CatCommandVE.COMMAND_NAME_BYTE_SIZE,
                            SELECTED_UNIT_BYTE_SIZE,
                            VERSION_INFO_BYTE_SIZE,
                            TERMINATOR_BYTE_SIZE
                        };
                    }
                }
            }
        }
        #endregion

        #region EX
        /// <summary>
        /// Frame of the name, three 2-character category codes and a variable DATA field; request
        /// and reply both start with these 8 bytes, so DATA begins at offset 8.
        /// </summary>
        public class CatCommandEX : CatCommand
        {
            public enum DataLine
            {
                COMMAND_NAME,
                CATEGORY_LEVEL1,
                CATEGORY_LEVEL2,
                CATEGORY_LEVEL3,
                DATA,
                TERMINATOR
            }
            public const string COMMAND_NAME = "EX";

            public static readonly int COMMAND_NAME_BYTE_SIZE = COMMAND_NAME.Length;

            public const int CATEGORY_LEVEL1_BYTE_SIZE = 2;
            public const int CATEGORY_LEVEL2_BYTE_SIZE = 2;
            public const int CATEGORY_LEVEL3_BYTE_SIZE = 2;

            /// <summary>
            /// Payload range 0..1024 for EX data; 0 means no data field at all.
            /// </summary>
            public static readonly Tuple<int, int> DATA_BYTE_SIZE_MIN_MAX = new Tuple<int, int>(0, 1024);

            public int dataSize;

            protected override List<int> CommandDataLengthLine
            {
                get
                {
                    return new List<int>
                    {
                        COMMAND_NAME_BYTE_SIZE,
                        CATEGORY_LEVEL1_BYTE_SIZE,
                        CATEGORY_LEVEL2_BYTE_SIZE,
                        CATEGORY_LEVEL3_BYTE_SIZE,
                        dataSize,
                        TERMINATOR_BYTE_SIZE
                    };
                }
            }

            public CatCommandEX() : base()
            {
                this.dataSize = 0;
            }

            public CatCommandEX(int dataSize) : base()
            {
                this.dataSize = dataSize;
            }

            /// <summary>
            /// Expected EX reply: the echoed 8 bytes, the requested data bytes and a terminator,
            /// for example 8 + 4 + 1 = 13 bytes.
            /// </summary>
            public class Answer : CatCommandEX
            {
                public Answer() : base()
                {
                }
                public Answer(int dataSize) : base()
                {
                    this.dataSize = dataSize;
                }
                /// <summary>
                /// Returning 0 makes SendCatCommand return at once without waiting, and
                /// SendCatCommandEX then returns an empty list.
                /// </summary>
                public override int GetCommandFullDataSize()
                {
                    // Data無しの場合は、TERMINATORを送らない
                    if (dataSize == 0)
                    {
                        return 0;
                    }
                    return base.GetCommandFullDataSize();
                }
            }
        }


        #endregion

        #region CatCommand
        /// <summary>
        /// Each frame class lists only its field sizes in wire order; offsets and total lengths are
        /// computed from that list, so adding or reordering a field must keep the DataLine enum of
        /// the same class in step.
        /// </summary>
        public abstract class CatCommand
        {
            public const int TERMINATOR_BYTE_SIZE = 1;
            public const int BCC_BYTE_SIZE = 1;
            public const char TERMINATOR = ';';

            protected abstract List<int> CommandDataLengthLine { get; }

            /// <summary>
            /// Offset of a field is the sum of the sizes before it; for CatCommandA1.Answer, index
            /// 2 (MEMORY_USAGE) gives 2 + 1 = 3. The list is rebuilt through the property on each
            /// call, and an index beyond the list throws.
            /// </summary>
            public int GetCommandDataIndex(int dataLineIndex)
            {
                int startIndex = 0;
                foreach (int i in Enumerable.Range(0, dataLineIndex))
                {
                    startIndex += this.CommandDataLengthLine[i];
                }
                return startIndex;
            }

            /// <summary>
            /// Total frame length, which callers pass as the number of bytes to wait for; virtual
            /// so that CatCommandEX.Answer can return 0.
            /// </summary>
            public virtual int GetCommandFullDataSize()
            {
                int commandSize = 0;
                foreach (int length in this.CommandDataLengthLine)
                {
                    commandSize += length;
                }
                return commandSize;
            }
        }
        #endregion

        #region DataValueConverter
        /// <summary>
        /// Emits the bytes of data from byte position startByte (0 = most significant) down to the
        /// least significant one. startByte 1 gives the low 3 bytes, so 0x00123456 becomes 12 34
        /// 56; startByte 2 gives the low 2 bytes; 4 or more gives an empty list.
        /// </summary>
        public static List<byte> ConvertUInt32ToBigEndianBinary(uint data, int startByte)
        {
            List<byte> responseBytes = new List<byte>();
            int convertCountMax = sizeof(uint) - startByte;

            if (convertCountMax < 0)
            {
                return responseBytes;
            }
            //convert
            foreach (int index in Enumerable.Range(startByte, convertCountMax))
            {
                // For index 1 the byte's top bit is 16, so moveBitNum = 32 - 16 = 16 and bits
                // 16..23 are taken; index 3 shifts by 0.
                int targetBitMost = ONE_BYTE_BITS * (index + 1); //1~4
                int moveBitNum = (sizeof(uint) * ONE_BYTE_BITS) - targetBitMost;
                byte moveTargetBit = ((byte)((data >> moveBitNum) & FULL_BITS_8));
                responseBytes.Add(moveTargetBit);
            }
            return responseBytes;
        }

        /// <summary>
        /// 6連GDATAから値を受け取る時に使うメソッド
        /// </summary>
        /// <param name="bytes">ビッグエンディアンで送られるデコード済みデータ</param>
        /// <returns>正しく翻訳されたuint値</returns>
        public static uint ConvertBigEndianBinaryToUInt32(IEnumerable<byte> bytes)
        {
            uint convertedData = 0;
            int byteCount = bytes.Count();
            //
            foreach (var index in Enumerable.Range(0, byteCount))
            {
                convertedData |= ((uint)bytes.ElementAt(index) << (ONE_BYTE_BITS * (byteCount - 1 - index)));
            }
            return convertedData;
        }
        #endregion

        #region コマンド送受信
        /// <summary>
        /// Clears stale received bytes, sends the frame in binary mode, then polls PopReceivedData
        /// every 50 ms and returns the first non-empty chunk. Its length is not checked here, so
        /// each caller checks it against its layout. Only isTimeout ends the wait, with
        /// TIMEOUTERRMESSAGE, so the caller must start the timer before calling.
        /// </summary>
        private byte[] SendCatCommand(IEnumerable<byte> command, int recvDataFixLength = 0)
        {
            client.ClearReceiveBuffer();
            // データ送信
            client.SendCmd(command, false, isBinaryCommunication: true, recvDataFixLength);

            // 0バイトデータ受信時はタイムアウト
            if (recvDataFixLength <= 0)
            {
                // With no reply expected the frame is sent and an empty array comes back without
                // any wait.
                return new byte[0];
            }
            byte[] recvBuffer;
            while (true)
            {
                if (isTimeout == true)
                {
                    errorMessage = TIMEOUTERRMESSAGE;
                    throw new Exception();
                }
                recvBuffer = client.PopReceivedData;
                if (recvBuffer.Length > 0)
                {
                    break;
                }
                // The delay blocks the calling thread, which in DoWork is the worker thread, not
                // the UI thread.
                Task.Delay(50).GetAwaiter().GetResult();

            }
            return recvBuffer;
        }

        /// <summary>
        /// Byte sum that wraps modulo 256; for 'A' (0x41) and '1' (0x31) it gives 0x72.
        /// </summary>
        private byte MakeCheckSum(IEnumerable<byte> command)
        {
            byte checkSum = 0;
            foreach (byte data in command)
            {
                checkSum += data;
            }
            return checkSum;
        }
        /// <summary>
        /// Builds an A0 request: name, 'R' or 'W', a random key, then address (low 3 bytes), length
        /// (low 2 bytes) and, for writes, a 1024-byte data field, all with the key added byte by
        /// byte, and last the check byte over everything before it. A read frame is 10 bytes and a
        /// write frame 1034; no terminator is added.
        /// </summary>
        private List<byte> GetCatCommandA0Base(bool isRead, uint address, ushort length, ICollection<byte> datas = null)
        {
            List<byte> command = CatCommandA0Base.COMMAND_NAME.Select(c => (byte)c).ToList();

            // 書き込みデータ種類
            byte[] prepareData = new byte[0];

            if (isRead)
            {
                command.Add((byte)CatCommandA0Base.READ);
            }
            else
            {
                command.Add((byte)CatCommandA0Base.WRITE);
                // Write frames always carry 1024 data bytes, zero-padded after datas, while the
                // length field holds the real count; more than 1024 bytes in datas makes
                // Array.Copy throw.
                prepareData = new byte[A0_DATA_UNIT];
                if (datas != null)
                {
                    Array.Copy(datas.ToArray(), 0, prepareData, 0, datas.Count());
                }
            }

            // Rand生成
            byte rand = (byte)new Random().Next(0, RSVSIZE);

            // The key lies in 0..255 because Next's upper bound is exclusive; a new Random is
            // created for each frame.
            command.Add(rand);

            List<byte> restData = new List<byte>();
            // アドレス append
            restData.AddRange(ConvertUInt32ToBigEndianBinary(address, 1));

            // データ長 append
            restData.AddRange(ConvertUInt32ToBigEndianBinary(length, 2));

            restData.AddRange(prepareData);

            // Only the fields after the key are encoded; name, kind and key stay plain so that the
            // key can be read back.
            command.AddRange(EncodeWithRand(restData, rand));

            // The check byte covers the plain prefix and the encoded fields alike.
            command.Add(MakeCheckSum(command));
            return command;
        }

        /// <summary>
        /// Adds the key to each byte modulo 256: with key 0xF0, 0x20 becomes 0x10. DecodeWithRand
        /// subtracts it again, and 0x10 - 0xF0 gives 0x20 after the byte cast.
        /// </summary>
        private List<byte> EncodeWithRand(IEnumerable<byte> encodeTargetData, byte rand)
        {
            List<byte> encodedData = new List<byte>();

            foreach (byte data in encodeTargetData)
            {
                encodedData.Add((byte)(rand + data));
            }
            return encodedData;
        }

        private List<byte> DecodeWithRand(IEnumerable<byte> decodeTargetDatas, byte rand)
        {
            List<byte> decodedData = new List<byte>();

            foreach (byte encodedDatas in decodeTargetDatas)
            {
                decodedData.Add((byte)(encodedDatas - rand));
            }
            return decodedData;
        }

        /// <summary>
        /// Writes datas at address and accepts only the exact 7-byte reply built from the sent name
        /// and kind, the reply's own key, ACK 0x06 plus that key, a check byte and ';'. A bad check
        /// byte throws CHECKSUMERRMESSAGE; a reply under 4 bytes or one that differs throws
        /// FORMATERRMESSAGE, so the method returns true or throws.
        /// </summary>
        private bool SendCatCommandA0SET(uint address, ICollection<byte> datas)
        {
            // ExcmdV100の場合はA0デコードを行わないModeに
            CTP_V5011.Form1.UseSendExcmd = false;

            List<byte> sendData = GetCatCommandA0Base(false, address, (ushort)datas.Count, datas);

            bool isValid = false;
            bool hasAnswerDataError = true;

            CatCommandA0Set.Answer answer = new CatCommandA0Set.Answer();
            byte[] recvData = SendCatCommand(sendData, answer.GetCommandFullDataSize());
            if (recvData.Length >= 4)
            {
                if (JudgeCheckSum(recvData))
                {
                    // 正解パターン作成
                    int randIndex = answer.GetCommandDataIndex((int)CatCommandA0Set.Answer.DataLine.RAND);
                    List<byte> answerData = sendData.Take(randIndex).ToList();
                    byte rand = recvData.Skip(randIndex).First();
                    answerData.Add(rand);
                    answerData.AddRange(EncodeWithRand(new byte[] { CatCommandA0Set.Answer.ACK }, rand));
                    answerData.Add(MakeCheckSum(answerData));
                    answerData.Add((byte)CatCommand.TERMINATOR);

                    if (recvData.SequenceEqual(answerData))
                    {
                        isValid = true;
                        hasAnswerDataError = false;
                    }
                }
                else
                {
                    errorMessage = CHECKSUMERRMESSAGE;
                    throw new Exception();
                }
            }
            if (hasAnswerDataError)
            {
                errorMessage = FORMATERRMESSAGE;
                throw new Exception();
            }
            return isValid;
        }

        /// <summary>
        /// Takes the second-to-last byte as the check byte and the last as the terminator; the byte
        /// sum of everything before the check byte must equal it. Replies of 2 bytes or fewer give
        /// false.
        /// </summary>
        private bool JudgeCheckSum(byte[] receivedData)
        {
            bool bRet = false;
            int minSize = 2;
            if (receivedData.Length > minSize)
            {
                int bccIndex = receivedData.Length - minSize;
                var data = receivedData.Take(bccIndex).ToArray();
                byte bcc = MakeCheckSum(data);

                bRet = receivedData.Skip(bccIndex).First() == bcc;
            }
            return bRet;
        }

        /// <summary>
        /// Reads readLength bytes at address. The reply must be at least 11 bytes, pass the check
        /// byte and, once decoded, echo the requested address; its decoded length field then
        /// decides how many bytes from offset 9 are decoded and returned. A checksum failure throws
        /// CHECKSUMERRMESSAGE; a short reply or another address throws FORMATERRMESSAGE.
        /// </summary>
        private List<byte> SendCatCommandA0READ(uint address, ushort readLength)
        {
            // ExcmdV100の場合はA0デコードを行わないModeに
            CTP_V5011.Form1.UseSendExcmd = false;

            // 送信データ作成
            List<byte> sendData = GetCatCommandA0Base(true, address, readLength);
            List<byte> result = new List<byte>();

            // 正解パターン作成
            CatCommandA0Read.Answer answer = new CatCommandA0Read.Answer();

            byte[] recvData = SendCatCommand(sendData, answer.GetCommandFullDataSize());

            bool hasAnswerDataError = true;
            // Offsets come from the A0Set layout: key 3, address 4, length 7, data 9.
            int dataIndex = answer.GetCommandDataIndex((int)CatCommandA0Set.DataLine.DATA);

            // 最初に送ったA0Queryに対するAnswerであるのかを確認
            if ((recvData.Length - (dataIndex + 1)) > 0)
            {
                if (JudgeCheckSum(recvData))
                {
                    int randIndex = answer.GetCommandDataIndex((int)CatCommandA0Read.DataLine.RAND);
                    byte rand = recvData.Skip(randIndex).First();

                    uint decodedAddress = ConvertBigEndianBinaryToUInt32(DecodeWithRand(recvData.Skip(answer.GetCommandDataIndex((int)CatCommandA0Set.DataLine.EA)).Take(CatCommandA0Set.EA_BYTE_SIZE), rand));

                    if (address == decodedAddress)
                    {
                        int decodedDataLength = (int)ConvertBigEndianBinaryToUInt32(DecodeWithRand(recvData.Skip(answer.GetCommandDataIndex((int)CatCommandA0Set.DataLine.LEN)).Take(CatCommandA0Set.LEN_BYTE_SIZE), rand));
                        // If the reply holds fewer data bytes than its length field says, Take
                        // returns just the bytes present.
                        result = DecodeWithRand(recvData.Skip(dataIndex).Take(decodedDataLength), rand);
                        hasAnswerDataError = false;
                    }
                }
                else
                {
                    errorMessage = CHECKSUMERRMESSAGE;
                    throw new Exception();
                }
            }
            if (hasAnswerDataError)
            {
                errorMessage = FORMATERRMESSAGE;
                throw new Exception();
            }
            return result;
        }

        /// <summary>
        /// Sends the 4 name bytes without check byte, waits for 249 bytes, and returns the
        /// non-blank 10-byte ASCII entries in reply order, trimmed. A reply under 8 bytes throws an
        /// exception carrying its own message, which DoWork shows because errorMessage is not set
        /// here.
        /// </summary>
        public List<string> SendCatCommandDGDP()
        {
            List<string> displayNameList = new List<string>();

            // コマンド送信（DGDP）
            List<byte> sendData = CatCommandDGDP.COMMAND_NAME.Select(c => (byte)c).ToList();

            int fullDataSize = (new CatCommandDGDP.Answer()).GetCommandFullDataSize();

            byte[] recvData = SendCatCommand(sendData, fullDataSize);

            if (recvData.Length < 8)
            {
                throw new Exception("DGDP ANSWER:Data too short(less than 8 bytes).");
            }
            // recvData[0~3]はヘッダ情報（DataCategory, Language, Timing, NumberOfDPIDs）
            var entryData = recvData.Skip(8).ToArray(); // 先頭8バイト除く
            const int entrySize = CatCommandDGDP.Answer.ENTRY_BYTE_SIZE;

            // Entries start after the 4-byte name field and the 4-byte header; only whole entries
            // are read, so a full 249-byte reply leaves 241 bytes, 24 entries and one unread byte.
            for (int i = 0; i + entrySize <= entryData.Length; i += entrySize)
            {
                string rawName = System.Text.Encoding.ASCII.GetString(entryData, i, entrySize);
                string trimmedName = rawName.Trim();
                if (string.IsNullOrEmpty(trimmedName))
                {
                    continue;
                }
                displayNameList.Add(trimmedName);
            }

            return displayNameList;
        }

        /// <summary>
        /// Sends "A1" with its check byte 0x72, expects 8 bytes and decodes the 3-byte memory usage
        /// with the reply's key. A short reply throws FORMATERRMESSAGE and a bad check byte
        /// CHECKSUMERRMESSAGE, so the FULL_BITS_32 start value is never returned.
        /// </summary>
        private uint SendCatCommandA1()
        {

            // ExcmdV100の場合はA0デコードを行わないModeに
            CTP_V5011.Form1.UseSendExcmd = false;

            List<byte> sendData = CatCommandA1.COMMAND_NAME.Select(c => (byte)c).ToList();


            sendData.Add(MakeCheckSum(sendData));

            uint memoryUsage = FULL_BITS_32;

            var answer = new CatCommandA1.Answer();
            int fullDataSize = answer.GetCommandFullDataSize();
            var recvData = SendCatCommand(sendData, fullDataSize);

            if (recvData.Length >= fullDataSize)
            {
                if (JudgeCheckSum(recvData))
                {
                    int randIndex = answer.GetCommandDataIndex((int)CatCommandA1.Answer.DataLine.RAND);
                    byte rand = recvData.Skip(randIndex).First();
                    memoryUsage = ConvertBigEndianBinaryToUInt32(DecodeWithRand(recvData.Skip(answer.GetCommandDataIndex((int)CatCommandA1.Answer.DataLine.MEMORY_USAGE)).Take(CatCommandA1.Answer.MEMORY_USAGE_BYTE_SIZE), rand));
                }
                else
                {
                    errorMessage = CHECKSUMERRMESSAGE;
                    throw new Exception();
                }
            }
            else
            {
                errorMessage = FORMATERRMESSAGE;
                throw new Exception();
            }
            return memoryUsage;
        }

        /// <summary>
        /// 成功判定と、P.アドレス取得
        /// </summary>
        /// <param name="modelCode"></param>
        /// <param name="mtxPtn"></param>
        /// <returns></returns>
        private bool SendCatCommandA2(out string modelCode, out ushort mtxPtn)
        {
            // ExcmdV100の場合はA0デコードを行わないModeに
            CTP_V5011.Form1.UseSendExcmd = false;

            // Sends "A2" with check byte 0x73, expects 13 bytes and returns the 6-character model
            // code and the 2-byte value from the decoded reply; it returns true or throws with the
            // same two error texts as A1.
            List<byte> sendData = CatCommandA2.COMMAND_NAME.Select(c => (byte)c).ToList();
            sendData.Add(MakeCheckSum(sendData));

            bool isValidData = false;
            modelCode = "";
            mtxPtn = FULL_BITS_16;

            CatCommandA2.Answer answer = new CatCommandA2.Answer();
            int fullDataSize = answer.GetCommandFullDataSize();
            byte[] recvData = SendCatCommand(sendData, fullDataSize);

            //Data?
            if (recvData.Length >= fullDataSize)
            {
                if (JudgeCheckSum(recvData))
                {
                    byte rand = recvData.Skip(answer.GetCommandDataIndex((int)CatCommandA2.Answer.DataLine.RAND)).First();
                    // The whole reply is decoded, including the plain name and key bytes, but only
                    // offsets 3 to 10 are used.
                    var decodedData = DecodeWithRand(recvData, rand);
                    modelCode = new string(decodedData.Skip(answer.GetCommandDataIndex((int)CatCommandA2.Answer.DataLine.MODEL_CODE)).Take(CatCommandA2.Answer.MODEL_CODE_BYTE_SIZE).Select(b => (char)b).ToArray());
                    mtxPtn = (ushort)ConvertBigEndianBinaryToUInt32(decodedData.Skip(answer.GetCommandDataIndex((int)CatCommandA2.Answer.DataLine.MTX_PTN)).Take(CatCommandA2.Answer.MTX_PTN_BYTE_SIZE));
                    isValidData = true;
                }
                else
                {
                    errorMessage = CHECKSUMERRMESSAGE;
                    throw new Exception();
                }
            }
            else
            {
                errorMessage = FORMATERRMESSAGE;
                throw new Exception();
            }
            return isValidData;
        }

        /// <summary>
        /// Sends the 2 name bytes and the unit byte, expects 8 bytes, and parses the 4 characters
        /// at offset 3 as a decimal number; this reply has no key or check byte. A short reply or a
        /// non-numeric field throws FORMATERRMESSAGE, so it returns true or throws.
        /// </summary>
        private bool SendCatCommandVE(AH084M_UNIT unitNum, out ushort majorVersion, out ushort minorVersion)
        {
            // 送信データ作成
            List<byte> sendData = CatCommandVE.COMMAND_NAME.Select(c => (byte)c).ToList();

            sendData.Add((byte)unitNum);

            // 戻り値
            bool ret = false;

            uint versionPart;
            majorVersion = FULL_BITS_16;
            minorVersion = FULL_BITS_16;

            // 正解パターン作成
            var answer = new CatCommandVE.Answer();
            int length = answer.GetCommandFullDataSize();
            byte[] recvData = SendCatCommand(sendData, length);

            bool isError = true;

            //Data?
            if (recvData.Length >= length)
            {
                if (UInt32.TryParse(new string(recvData.Skip(answer.GetCommandDataIndex((int)CatCommandVE.Answer.DataLine.VERSION_INFO)).Take(CatCommandVE.Answer.VERSION_INFO_BYTE_SIZE).Select(b => (char)b).ToArray()), out versionPart))
                {
                    ret = true;

                    isError = false;

                    // The parsed number is split into 16-bit halves: "1234" gives minor 1234 and
                    // major 0.
                    minorVersion = (ushort)(versionPart & FULL_BITS_16);
                    majorVersion = (ushort)((versionPart >> 16) & FULL_BITS_16);
                }
            }

            if (isError == true)
            {
                errorMessage = FORMATERRMESSAGE;
                throw new Exception();
            }

            return ret;
        }

        /// <summary>
        /// Sends the name, the three category codes and datas as plain bytes. With recvDataLength 0
        /// it returns an empty list without waiting; otherwise the reply must repeat the first 8
        /// request bytes, and the bytes between them and the final byte are returned undecoded.
        /// Anything else throws FORMATERRMESSAGE.
        /// </summary>
        private List<byte> SendCatCommandEX(IEnumerable<byte> categoryLev1, IEnumerable<byte> categoryLev2, IEnumerable<byte> categoryLev3, ICollection<byte> datas, int recvDataLength)
        {
            List<byte> command = CatCommandEX.COMMAND_NAME.Select(c => (byte)c).ToList();
            command.AddRange(categoryLev1);
            command.AddRange(categoryLev2);
            command.AddRange(categoryLev3);

            // Copy taken before datas is appended, because the reply repeats only name and
            // categories.
            List<byte> expectCommand = new List<byte>(command);

            command.AddRange(datas);

            // 正解パターン作成
            CatCommandEX.Answer answer = new CatCommandEX.Answer(recvDataLength);

            int length = answer.GetCommandFullDataSize();
            byte[] recvData = SendCatCommand(command, length);
            if (length <= 0)
            {
                return new List<byte>();
            }

            bool hasAnswerDataError = true;

            // 最初に送ったコマンドに対するAnswerであるのかを確認
            int dataIndex = answer.GetCommandDataIndex((int)CatCommandEX.Answer.DataLine.DATA);

            // With recvDataLength 4, a 13-byte reply gives 13 - 9 = 4 data bytes; a reply under 9
            // bytes is rejected.
            int decodeDataSize = recvData.Length - (dataIndex + 1);   // Length - ;

            if (decodeDataSize >= 0)
            {
                var sendCommand = recvData.Take(dataIndex);
                if (expectCommand.SequenceEqual(sendCommand))
                {
                    hasAnswerDataError = false;
                }
            }

            if (hasAnswerDataError)
            {
                errorMessage = FORMATERRMESSAGE;
                throw new Exception();
            }

            return recvData.Skip(dataIndex).Take(decodeDataSize).ToList();
        }
        /// <summary>
        /// Runs A1 then A2 once, since the loop body either throws or breaks on its first pass, and
        /// checks the device: when Settings.Recv_flg is set, model code and memory usage must both
        /// equal the stored received values; otherwise only the model code must equal Settings. Any
        /// mismatch throws CPUTYPERRMESSAGE.
        /// </summary>
        private void CheckSystemInfo()
        {
            while (true)
            {
                if (isTimeout == true)
                {
                    errorMessage = TIMEOUTERRMESSAGE;
                    throw new Exception();
                }
                string modelCode = "";
                ushort mtxPtn = 0;
                uint memoryUsage = SendCatCommandA1();
                if (SendCatCommandA2(out modelCode, out mtxPtn) == false)
                {
                    errorMessage = FORMATERRMESSAGE;
                    throw new Exception();
                }

                //for send control
                if (Settings.Instance.Recv_flg)
                {
                    if ((modelCode != Database.receivedModelCode) || (memoryUsage != Database.receivedMemoryUsage))
                    {
                        //read ok and user send write ng
                        errorMessage = CPUTYPERRMESSAGE;
                        throw new Exception();
                    }
                }
                else
                {
                    //read ng and user send write
                    if (modelCode != Settings.Instance.ModelCode)
                    {
                        errorMessage = CPUTYPERRMESSAGE;
                        throw new Exception();
                    }
                }

                // Only staged here; RunWorkerCompleted copies them to the received fields after a
                // first successful receive.
                Database.receivedMemoryUsage_tmp = memoryUsage;
                Database.receivedModelCode_tmp = modelCode;

                break;
            }
        }
        #endregion

        /// <summary>
        /// データ受信メソッド
        /// 関数ポインタのために、関数の型を変更
        /// </summary>
        private byte[] recvData(uint address, ushort size)
        {
            // Returns exactly the decoded bytes the device reported; DoWork appends them to the
            // block's collected data.
            return this.SendCatCommandA0READ(address, size).ToArray();
        }

        /// <summary>
        /// Takes size bytes of db.Buffer from the absolute device address, so the buffer is indexed
        /// in the same address space as the memory blocks; the empty return keeps the send path
        /// from collecting data.
        /// </summary>
        private byte[] sendData(uint address, ushort size)
        {
            var datas = db.Buffer.Skip((int)address).Take((int)size).ToArray();
            this.SendCatCommandA0SET(address, datas);

            return EMPTY_BYTE_SET;
        }
        /// <summary>
        /// Sends "PS9" and returns at once since no reply length is given; DoWork calls it after a
        /// DataSend.
        /// </summary>
        private void SendCatCommandPS9()
        {
            // コマンド送信
            List<byte> sendData = "PS9".Select(c => (byte)c).ToList();
            SendCatCommand(sendData, 0);
        }

        private List<byte> settingCommunication(IEnumerable<byte> categoryLev1, IEnumerable<byte> categoryLev2, IEnumerable<byte> categoryLev3, ICollection<byte> datas, int recvDataLength)
        {
            // A null payload becomes an empty one before the EX frame is built.
            if (datas == null)
            {
                datas = new byte[0];
            }
            return SendCatCommandEX(categoryLev1, categoryLev2, categoryLev3, datas, recvDataLength);
        }

        public SerialProtocol()
        {

        }

        /// <summary>
        /// コンストラクタメソッド
        /// </summary>
        public SerialProtocol(AdmsForm admsform, Form activeForm, bool isDataSend) : this(admsform, activeForm, isDataSend ? SerialCommunicationType.DataSend : SerialCommunicationType.DataReceive)
        {
        }

        /// <summary>
        /// Sets up the dialog for one exchange type: the buffer comes from a DataForm for data
        /// types, resource strings are loaded before InitializeComponent, then the timer and client
        /// are created. The cancel button starts enabled only for receive types.
        /// </summary>
        public SerialProtocol(AdmsForm admsform, Form activeForm, SerialCommunicationType connectionType)
        {
            this.aform = admsform;
            this.serialCommunicationType = connectionType;
            this.cActiveForm = activeForm;

            if (IsDataCommunication)
            {
                // Data transfers need a DataForm here, because sendData and DoWork's copy-back
                // both use db.
                this.db = (activeForm as DataForm)?.GetDB();
            }

            IsComp = false;

            resources = new ResourceManager("ADMS19.Strings", typeof(DataForm).Assembly);

            tmpModelCode = Settings.Instance.ModelCode;
            tmpMemoryUsage = Settings.Instance.MemoryUsage;

            TIMEOUTERRMESSAGE = resources.GetString("TIMEOUTERROR");
            CHECKSUMERRMESSAGE = resources.GetString("CHECKSUMERROR");
            FORMATERRMESSAGE = resources.GetString("FORMATERROR");
            COMPLETEDMESSAGE = resources.GetString("COMPLETED");
            SENDMESSAGE = resources.GetString("SENDING");
            RECVMESSAGE = resources.GetString("RECEIVING");
            CPUTYPERRMESSAGE = resources.GetString("CPUTYPEERROR");
            UNEXPECTEDERRORMESSAGE = resources.GetString("UNEXPECTEDERROR");

            this.InitializeComponent();

            if (IsReceiveCommunication)
            {
                this.Text = RECVMESSAGE;
                this.lbl_percentage.Text = resources.GetString("RECVSTARTMESSAGE");
            }
            else
            {
                this.Text = SENDMESSAGE;
            }
            // Timer作成
            this.myTimer = new System.Timers.Timer();
            // Elapsed only raises the flag; the polling code decides when to fail.
            this.myTimer.Elapsed += new ElapsedEventHandler(OnTimerEvent);
            //Bwの初期設定
            this.backgroundWorker1.WorkerSupportsCancellation = true;

            // The client is built from the saved serial port settings; PortOpen later searches the
            // baud rate through it.
            this.client = new CTP_V5011.Form1(Settings.Instance.SerialPortSettings, "");
            this.btn_BerCancel.Enabled = false;

            if (this.IsReceiveCommunication)
            {
                this.btn_BerCancel.Enabled = true;
            }

        }

        /// <summary>
        /// デストラクタメソッド
        /// </summary>
        ~SerialProtocol()
        {
            // Exceptions are swallowed here, as an exception escaping a finalizer ends the
            // process.
            try
            {
                this.client?.Close();
                this.client?.Dispose();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// ポート接続
        /// </summary>
        public void SettingDialogShow()
        {
            this.client.ShowDialog();
        }

        private int[] BaudRateList => client.BaudRateList;

        /// <summary>
        /// ポート接続
        /// </summary>
        public void PortOpen()
        {
            // failed stays null when there is no client, is true when the baud-rate search returns
            // false, and is false only after a successful search, which then opens the port.
            // Exceptions from search or open are rethrown as IOException with their message or
            // COMPORTOPENERROR; a null or true failed throws BAUDRATESEARCHERROR.
            bool? failed = true;
            try
            {
                failed = !(this.client?.SearchBaudRate() ?? default(bool?));
                if (!failed.Value) this.client?.PortOpen();
            }
            catch (Exception e)
            {
                string message = e.Message;
                if (string.IsNullOrEmpty(message))
                {
                    message = resources.GetString("COMPORTOPENERROR");
                }
                throw new IOException(message);
            }
            if (!failed.HasValue || failed.Value)
            {
                throw new IOException(resources.GetString("BAUDRATESEARCHERROR"));
            }
        }

        /// <summary>
        /// ポート切断
        /// </summary>
        public void PortClose()
        {
            try
            {
                this.client?.PortClose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 送受信開始
        /// </summary>
        public void Run()
        {
            // Starts DoWork on a worker thread; when started from the UI thread, ProgressChanged
            // and RunWorkerCompleted run back on it. Calling it again while the worker is busy
            // throws InvalidOperationException.
            this.backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// データブロックサム
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private byte calcCheckSum(byte[] buf, int len)
        {
            // Same wrapping byte sum as MakeCheckSum over the first len bytes; len must not exceed
            // buf.Length.
            byte sum = 0;
            for (int i = 0; i < len; i++)
                sum = (byte)(sum + buf[i]);
            return sum;
        }

        //**** TIMEOUT *******
        //指定した時間内に、送受信が完了しない時は、エラーメッセージを出す。
        //****
        /// <summary>
        /// タイムアウトイベントメソッド
        /// </summary>
        private void OnTimerEvent(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread and only sets the flag read by SendCatCommand and
            // CheckSystemInfo.
            this.IsTimeout = true;
        }

        #region Timerのコントロールメソッド
        /// <summary>
        /// タイマー開始メソッド
        /// </summary>
        private void startToTimer(double time)
        {
            // AutoReset true keeps raising Elapsed every interval until stopToTimer; setting
            // Interval on an enabled timer restarts its count, so each call gives a full new
            // interval before the flag can be set again.
            this.myTimer.Enabled = true;
            this.myTimer.AutoReset = true;
            this.myTimer.Interval = time;

            this.IsTimeout = false;
        }

        /// <summary>
        /// タイマーストップメソッド
        /// </summary>
        private void stopToTimer()
        {
            // Clearing the flag as well means a timeout raised before stopping is not carried into
            // the next exchange.
            this.myTimer.Enabled = false;
            this.myTimer.AutoReset = false;

            this.IsTimeout = false;
        }
        #endregion
        #region プロシージャまわり
        /// <summary>
        /// BackGroundWorkerメソッド１
        /// プロシージャが有るため、プロパティでのスレッド処理だと、システム落ちてしまう。
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Opens the port, checks the device, then either moves each memory block in 1024-byte
            // frames through DataCommunication or runs the setting exchanges. Success ends with a
            // report of 100; any exception becomes a report of 1000 with errorMessage set; the
            // finally block restores the static client flags and stops the timer on every path.
            int percentage = 0;

            BackgroundWorker worker = (BackgroundWorker)sender;

            try
            {
                this.PortOpen();
                // One 13 s budget covers both the A1 and the A2 exchange.
                startToTimer(TO13SEC);
                this.CheckSystemInfo();
                stopToTimer();

                if (IsDataCommunication)
                {
                    CTP_V5011.Form1.UseSendExcmd = false;

                    // Progress denominator; the frame sizes add up to each block's usageBytes, so
                    // the last frame of the last block reports exactly 100.
                    long wholeUsageSize = A0_TARGET_MEMORY_BLOCK_ARR.Sum(memoryBlock => memoryBlock.usageBytes);

                    uint wholeTransferredDataSize = 0;

                    // Received blocks are kept apart and copied into db.Buffer only after every
                    // frame has succeeded, so an exception part way leaves the buffer untouched.
                    Dictionary<Database.MemoryBlock, byte[]> receivedDataDictionary = new Dictionary<Database.MemoryBlock, byte[]>();

                    foreach (var memoryBlock in A0_TARGET_MEMORY_BLOCK_ARR)
                    {
                        List<byte> currentMemoryBlockDatas = new List<byte>();

                        int communicationTimes = GetA0DataCommunicationTimes(memoryBlock);
                        ushort finalDataUnit = GetFinalA0DataUnit(memoryBlock);

                        // Data送受信
                        uint oneBlockTransferredSize = 0;
                        foreach (var index in Enumerable.Range(0, communicationTimes))
                        {

                            Task.Delay(10).GetAwaiter().GetResult();
                            this.startToTimer(TO13SEC);
                            // Every frame but the last is 1024 bytes; the last uses finalDataUnit.
                            ushort communicationDataUnit = BASIC_A0_DATA_UNIT;
                            if (index + 1 == communicationTimes)
                            {
                                communicationDataUnit = finalDataUnit;

                            }
                            // Frames walk the block from its start address: a 2500-byte block at
                            // address A uses A, A+1024 and A+2048.
                            uint pieceAddress = memoryBlock.address + oneBlockTransferredSize;
                            byte[] originalReceivedData = this.DataCommunication(pieceAddress, communicationDataUnit);
                            this.stopToTimer();

                            currentMemoryBlockDatas.AddRange(originalReceivedData);
                            oneBlockTransferredSize += communicationDataUnit;
                            wholeTransferredDataSize += communicationDataUnit;

                            // Computed in ulong so the product with 100 cannot overflow; 2048 of
                            // 5000 bytes gives 40.
                            percentage = (int)(((ulong)wholeTransferredDataSize * 100) / (ulong)wholeUsageSize);

                            // A cancel request turns the report into 1000, which shows the error
                            // text, and marks the worker result as cancelled.
                            if (this.backgroundWorker1.CancellationPending)
                            {
                                percentage = ERRORTHROW;
                                e.Cancel = true;
                            }
                            worker.ReportProgress(percentage);
                        }
                        this.stopToTimer();
                        receivedDataDictionary[memoryBlock] = currentMemoryBlockDatas.ToArray();
                    }

                    foreach (var item in receivedDataDictionary)
                    {

                        // The destination index is the block's address, the same absolute
                        // addressing sendData reads from; for DataSend each array is empty, so
                        // nothing is copied.
                        Array.Copy(item.Value, 0, db.Buffer, item.Key.address, item.Value.Count());

                    }



                    //A0 READじゃない時、通信を終了する。
                    if (!IsReceiveCommunication)
                    {
                        // Only after a DataSend: a short pause, then PS9, which expects no reply.
                        Task.Delay(100).GetAwaiter().GetResult();
                        this.SendCatCommandPS9();
                    }
                }
                else if (IsSettingCommunication)
                {

                    SetForm setForm = this.cActiveForm as SetForm;
                    // Set for the whole setting exchange and cleared again in finally.
                    CTP_V5011.Form1.UseSendExcmd = true;

                    if (this.serialCommunicationType == SerialCommunicationType.SettingReceive)
                    {
                        this.startToTimer(TO13SEC);
                        var dpList = this.SendCatCommandDGDP();
                        this.stopToTimer();
                    
                        // setForm belongs to the UI thread, so the name list from DGDP is handed
                        // over through BeginInvoke rather than applied from the worker.
                        BeginInvoke(new Action(() => setForm.UpdateDpIdList(dpList)));
                    }
                    int processedCommandNums = 0;
                    // The denominator is the number of categories to read, or for SettingSend the
                    // number of changed controls; zero or less finishes at once with 100.
                    int percentageDenominator = setForm.CatCategoryNums;
                    if (serialCommunicationType == SerialCommunicationType.SettingSend)
                    {
                        percentageDenominator = setForm.ChangedControlNums;
                    }

                    if (percentageDenominator <= 0)
                    {
                        worker.ReportProgress(100);
                        stopToTimer();
                    }
                    else
                    {
                        if (null != setForm)
                        {
                            // Each call handles one command and computes its percentage from
                            // processedCommandNums + 1: with 4 commands the calls return 25, 50,
                            // 75 and 100. Any result of 100 or more ends the loop, and a pending
                            // cancel turns it into 1000; -1 from a malformed category keeps the
                            // loop going and shows 0%.
                            while (percentage < 100)
                            {
                                percentage = this.WorkSettingCommunication(setForm, processedCommandNums, percentageDenominator).GetAwaiter().GetResult();
                                processedCommandNums++;
                                if (this.backgroundWorker1.CancellationPending)
                                {
                                    percentage = ERRORTHROW;
                                    e.Cancel = true;
                                }

                                worker.ReportProgress(percentage);
                            }
                        }
                        stopToTimer();
                    }
                }
                return;
            }
            catch (Exception expt)
            {
                // A specific message set before the throw wins over the exception's own text.
                if (null == errorMessage || errorMessage.Length == 0)   // if error messages not assigned error message
                {
                    errorMessage = expt.Message.Trim();     // assign system message
                }
                worker.ReportProgress(ERRORTHROW);

                return;
            }
            finally
            {
                // Runs on success, error and cancel alike.
                CTP_V5011.Form1.ResetEmulationData();
                stopToTimer();
                CTP_V5011.Form1.UseSendExcmd = false;
            }
        }


        /// <summary>
        /// Waits in 5 ms steps for the SetForm to hand over the next command, sends it as an EX
        /// frame and gives the reply back to the form. The 5 s timer started here is checked only
        /// inside SendCatCommand, not during the wait. A command marked IsEnd, or a cancel seen
        /// while waiting, gives 100 without sending.
        /// </summary>
        private async Task<int> WorkSettingCommunication(SetForm setForm, int processedCommandNums, int percentageDenominator)
        {
            var settingCommandInfo = setForm.GetSettingCommandInfo();
            int percentage = 0;
            startToTimer(TO05SEC);

            bool isCancel = false;

            while (settingCommandInfo == null)
            {
                await Task.Delay(5).ConfigureAwait(false);
                settingCommandInfo = setForm.GetSettingCommandInfo();

                // Cancellation is only remembered here; the loop still runs until a command object
                // arrives.
                if (backgroundWorker1.CancellationPending)
                {
                    percentage = ERRORTHROW;
                    isCancel = true;
                }
            }

            if (!settingCommandInfo.IsEnd && !isCancel)
            {
                string catCategory = settingCommandInfo.CatCategory;

                // Category codes look like "01-02-03": three groups of two digits.
                Regex regex = new Regex(@"^(\d{2})-(\d{2})-(\d{2})$");

                List<byte> resultCatCategory = new List<byte>();
                Match catCategoryMatch = regex.Match(catCategory);

                // The expected group count is 4: the pattern text splits on its two hyphens into 3
                // parts, plus group 0 for the whole match. A different count returns -1 without
                // sending.
                if (catCategoryMatch.Groups.Count != (@"^(\d{2})-(\d{2})-(\d{2})$".Split('-').Count() + 1))  //ハイフン数から求めています
                {
                    return -1;
                }

                foreach (int number in Enumerable.Range(1, catCategoryMatch.Groups.Count))
                {
                    resultCatCategory.AddRange(catCategoryMatch.Groups[number].Value.Select(c => (byte)c));
                }


                // The DataLine values CATEGORY_LEVEL1 to 3 are 1 to 3, matching the regex groups,
                // so "01-02-03" sends the ASCII pairs '0''1', '0''2' and '0''3'.
                List<byte> recvData = this.settingCommunication(
                    catCategoryMatch.Groups[(int)CatCommandEX.DataLine.CATEGORY_LEVEL1].Value.Select(c => (byte)c),
                    catCategoryMatch.Groups[(int)CatCommandEX.DataLine.CATEGORY_LEVEL2].Value.Select(c => (byte)c),
                    catCategoryMatch.Groups[(int)CatCommandEX.DataLine.CATEGORY_LEVEL3].Value.Select(c => (byte)c),
                    settingCommandInfo.Datas,
                    settingCommandInfo.RecvDataLen);

                processedCommandNums++;
                // Integer percentage of commands done, counting this one.
                percentage = (processedCommandNums * 100) / percentageDenominator;

                var applyResult = new SetForm.SettingCommandInfo(catCategory, recvData);
                // The reply goes back to the form under the same category string.
                setForm.SetSettingCommandResult(applyResult);

            }
            else
            {
                percentage = 100;
            }
            stopToTimer();
            return percentage;
        }

        /// <summary>
        /// BackGroundWorkerメソッド２
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values under 100 update bar and label, with negatives shown as 0%; exactly 100 marks
            // completion without changing the label; anything above 100 shows errorMessage, or
            // UNEXPECTEDERRORMESSAGE when it is empty, and leaves the bar unchanged.
            int percentage;
            if (e.ProgressPercentage < 100)
            {
                percentage = e.ProgressPercentage;
                if (percentage < 0)
                {
                    this.lbl_percentage.Text = "0%";
                    percentage = 0;
                }
                else
                {
                    this.lbl_percentage.Text = percentage.ToString() + "%";
                }
                this.progressBar1.Value = percentage;
            }
            else if (e.ProgressPercentage == 100)
            {
                IsComp = true;
                this.progressBar1.Value = e.ProgressPercentage;
            }
            else
            {
                string tmpMessage = errorMessage;

                if (null == tmpMessage || tmpMessage.Length == 0)
                {
                    tmpMessage = UNEXPECTEDERRORMESSAGE;
                }

                this.lbl_percentage.Text = tmpMessage;
            }
        }

        /// <summary>
        /// BackGroundWorkerメソッド３
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // All follow-up work runs only after a report of 100; in every case the button ends up
            // enabled as a Close button.
            if (IsComp)
            {
                this.lbl_percentage.Text = COMPLETEDMESSAGE;

                DataForm form = null;
                if (IsDataCommunication)
                {
                    form = this.cActiveForm as DataForm;
                }

                //read
                if (this.serialCommunicationType == SerialCommunicationType.DataReceive)
                {

                    // ここでSetting Valueに機種・メモリ情報を記録
                    Settings.Instance.ModelCode = tmpModelCode;

                    // The device values staged by CheckSystemInfo become the stored received
                    // values only on the first receive; later receives have already been checked
                    // against them.
                    if (Settings.Instance.Recv_flg != true)
                    {
                        Database.receivedModelCode = Database.receivedModelCode_tmp;
                        Database.receivedMemoryUsage = Database.receivedMemoryUsage_tmp;

                    }
                    
                    Settings.Instance.Recv_flg = true;              // select Start-Command

                    // The main form then allows opening files, saves the file and allows writing
                    // to the device.
                    aform.EnableFileOpen();
                    aform.FileSave();
                    aform.EnableComWrite();

                    if (form != null)
                    {
                        form.IsSend = true;
                        form.IsSave = false;
                    }
                }
                else if (this.serialCommunicationType == SerialCommunicationType.SettingReceive
                      || this.serialCommunicationType == SerialCommunicationType.SettingSend)
                {
                    SetForm setForm = null;
                    if( IsSettingCommunication)
                    {
                        setForm = this.cActiveForm as SetForm;
                    }

                    // Any exception here is swallowed, including the one raised when setForm is
                    // null.
                    try
                    {
                        // 画面内部のユニット設定とコントロールの乖離防止
                        SetForm.SpeedUnit unitSetting = setForm.CurrentSpeedUnit;
                        setForm.ApplyUnitSetting(unitSetting);
                    }
                    catch (Exception)
                    {
                        // 失敗したら諦める
                    }
                }

                //--デバッグ情報--//
                if (Debugger.Instance.DefaultUpdate)
                {
                    // With the debug flag set, the default file is saved, using db.Buffer only
                    // when db exists.
                    DefaultFile df = new DefaultFile();
                    if (db != null)
                    {
                        df.DefaultBuffer = db.Buffer;
                    }
                    df.SaveFromDefaultFile();
                }
                //--ロガー--//

                if (Debugger.Instance.Datalogger)
                {
                    // Data transfers are logged as TXLOG or RXLOG by direction.
                    if (SerialCommunicationType.DataSend == this.serialCommunicationType)
                    {
                        new Logger(this.db, "TXLOG").Save();
                    }
                    else if (SerialCommunicationType.DataReceive == this.serialCommunicationType)
                    {
                        new Logger(this.db, "RXLOG").Save();
                    }
                }
            }

            this.btn_BerCancel.Enabled = true;
            this.btn_BerCancel.Text = "Close";
        }

        /// <summary>
        /// キャンセルボタンイベント
        /// </summary>
        private void btn_BerCancel_Click(object sender, EventArgs e)
        {
            // Asks the worker to stop, then closes the port and the dialog at once without waiting
            // for DoWork to finish.
            backgroundWorker1.CancelAsync();

            this.PortClose();
            this.Close();
        }

        /// <summary>
        /// フォーム表示メソッド
        /// </summary>
        private void SerialProtocol_Shown(object sender, EventArgs e)
        {
            // Show followed at once by Hide makes the client form create its window handle while
            // it stays hidden.
            if (client != null)
            {
                this.client.Show();
                this.client.Hide();                
            }
        }
        #endregion
        private void SerialProtocol_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.client?.Close();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout comes from the form's resources. WorkerReportsProgress must stay true because
        /// DoWork calls ReportProgress, which otherwise throws InvalidOperationException.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialProtocol));
            this.btn_BerCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lbl_percentage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_BerCancel
            // 
            resources.ApplyResources(this.btn_BerCancel, "btn_BerCancel");
            this.btn_BerCancel.Name = "btn_BerCancel";
            this.btn_BerCancel.UseVisualStyleBackColor = true;
            this.btn_BerCancel.Click += new System.EventHandler(this.btn_BerCancel_Click);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // lbl_percentage
            // 
            resources.ApplyResources(this.lbl_percentage, "lbl_percentage");
            this.lbl_percentage.Name = "lbl_percentage";
            // 
            // SerialProtocol
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.lbl_percentage);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btn_BerCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SerialProtocol";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SerialProtocol_FormClosing);
            this.Shown += new System.EventHandler(this.SerialProtocol_Shown);
            this.ResumeLayout(false);
        }
    }
}
