/*
 * Serial port settings dialog that also owns the port and runs command and reply exchanges on it.
 * The constructor fills the controls from the shared settings object, and OK writes the choices
 * back. PortOpen configures the port from those settings and starts a polling thread. SendCmd
 * resets the receive state and writes a command; the poller appends incoming bytes and, once a
 * reply is complete, moves it to receivedData for PopReceivedData to hand out once. The caller and
 * the poller share all receive state under receiveLock.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace CTP_V5011
{
    /// <summary>
    /// 序列埠通訊與序列埠設定對話框
    /// </summary>
    public partial class Form1 : Form
    {
        public const byte TERMINATOR = (byte)';';
        /// <summary>
        /// Sleep between empty reads in the poller.
        /// </summary>
        private const int POLLING_INTERVAL_MS = 5;

        /// <summary>
        /// true: 文字指令 (EX, DGDP)，收到 ';' 即視為回應完成
        /// </summary>
        public static bool UseSendExcmd { get; set; }

        private readonly SerialPortSettings settings;
        private readonly SerialPort port = new SerialPort();
        private readonly object receiveLock = new object();
        private readonly List<byte> receiveBuffer = new List<byte>();
        /// <summary>
        /// The last complete reply, or an empty array; it is replaced, never appended to.
        /// </summary>
        private byte[] receivedData = new byte[0];
        /// <summary>
        /// Bytes the pending reply needs; while it is 0 the poller completes no reply.
        /// </summary>
        private int expectedLength;
        /// <summary>
        /// When true, a reply ends at the first ';' even before expectedLength bytes arrive.
        /// </summary>
        private bool completeAtTerminator;
        /// <summary>
        /// Each PortOpen increments this and passes the new value to its thread, so a poller from
        /// an earlier open exits at its next loop check.
        /// </summary>
        private int pollingSession;

        public int[] BaudRateList { get; } = new int[] { 4800, 9600, 19200, 38400, 57600, 115200 };

        /// <param name="settings">config.xml 的序列埠設定 (對話框 OK 時寫回)</param>
        /// <param name="caption">對話框標題，空字串為預設標題</param>
        public Form1(SerialPortSettings settings, string caption)
        {
            InitializeComponent();
            this.settings = settings;
            if (!string.IsNullOrEmpty(caption))
            {
                this.Text = caption;
            }
            // Port names are read once here, so a port that appears later isn't listed in this
            // dialog.
            cmb_Port.Items.AddRange(SerialPort.GetPortNames());
            cmb_BaudRate.Items.AddRange(BaudRateList.Select(rate => rate.ToString()).ToArray());
            cmb_Parity.Items.AddRange(Enum.GetNames(typeof(Parity)));
            // StopBits.None is left out because SerialPort does not accept it.
            cmb_StopBits.Items.AddRange(Enum.GetNames(typeof(StopBits)).Where(name => name != StopBits.None.ToString()).ToArray());
            // A null saved value keeps the designer default (38400, None, 8, One, "ID"), and a
            // null PortInfo keeps the port box's text.
            cmb_Port.Text = settings.PortInfo?.PortName ?? cmb_Port.Text;
            cmb_BaudRate.Text = settings.BaudRate ?? cmb_BaudRate.Text;
            cmb_Parity.Text = settings.Parity ?? cmb_Parity.Text;
            cmb_DataBits.Text = settings.DataBits ?? cmb_DataBits.Text;
            cmb_StopBits.Text = settings.StopBits ?? cmb_StopBits.Text;
            chk_Rts.Checked = settings.RtsEnabled;
            chk_Dtr.Checked = settings.DtrEnabled;
            txt_TestCommand.Text = settings.BaudRateSearchTestCommand ?? txt_TestCommand.Text;
            num_Interval.Value = settings.BaudRateSearchIntervalMs > 0 ? settings.BaudRateSearchIntervalMs : num_Interval.Value;
        }

        /// <summary>
        /// 放棄由上次執行留下的狀態
        /// </summary>
        public static void ResetEmulationData()
        {
            UseSendExcmd = false;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // A new SerialInfo holding only the port name replaces any earlier one.
            settings.PortInfo = new SerialInfo { PortName = cmb_Port.Text };
            settings.BaudRate = cmb_BaudRate.Text;
            settings.Parity = cmb_Parity.Text;
            settings.DataBits = cmb_DataBits.Text;
            settings.StopBits = cmb_StopBits.Text;
            settings.RtsEnabled = chk_Rts.Checked;
            settings.DtrEnabled = chk_Dtr.Checked;
            settings.BaudRateSearchTestCommand = txt_TestCommand.Text;
            settings.BaudRateSearchIntervalMs = num_Interval.Value;
            // Setting DialogResult closes a modal dialog; Cancel closes through its button's
            // DialogResult and leaves settings as they were.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 依序以各 Baud Rate (設定值優先) 送出測試指令，在間隔時間內有回應即採用該值
        /// </summary>
        public bool SearchBaudRate()
        {
            // The saved rate is moved to the front. Example: "38400" gives 38400, 4800, 9600,
            // 19200, 57600, 115200; a saved rate not in the list is still tried first.
            var rates = BaudRateList.Select(rate => rate.ToString()).ToList();
            rates.Remove(settings.BaudRate);
            rates.Insert(0, settings.BaudRate);
            foreach (string rate in rates)
            {
                // Each try reopens the port, restarting the poller with a new session. The finally
                // block closes the port after a reply, a timeout or an exception, so even a
                // successful search leaves the port closed.
                PortOpen(rate);
                try
                {
                    // The command is sent with ';' appended and each char cast to a byte. With
                    // expectedLength 0 no reply is completed, so success only needs a byte to
                    // reach receiveBuffer.
                    SendCmd(settings.BaudRateSearchTestCommand.Select(c => (byte)c), false, false, 0);
                    // SpinUntil calls HasReceivedData until it returns true or the interval in
                    // milliseconds runs out.
                    if (SpinWait.SpinUntil(HasReceivedData, (int)settings.BaudRateSearchIntervalMs))
                    {
                        settings.BaudRate = rate;
                        return true;
                    }
                }
                finally
                {
                    PortClose();
                }
            }
            return false;
        }

        private bool HasReceivedData()
        {
            lock (receiveLock)
            {
                return receiveBuffer.Count > 0;
            }
        }

        public void PortOpen()
        {
            PortOpen(settings.BaudRate);
        }

        private void PortOpen(string baudRate)
        {
            port.PortName = settings.PortInfo.PortName;
            port.BaudRate = int.Parse(baudRate);
            port.Parity = (Parity)Enum.Parse(typeof(Parity), settings.Parity);
            port.DataBits = int.Parse(settings.DataBits);
            port.StopBits = (StopBits)Enum.Parse(typeof(StopBits), settings.StopBits);
            // Handshake falls back to None when the saved text is null or not a Handshake name;
            // the other fields use Parse and throw on bad text.
            port.Handshake = Enum.TryParse(settings.Handshake, out Handshake handshake) ? handshake : Handshake.None;
            port.RtsEnable = settings.RtsEnabled;
            port.DtrEnable = settings.DtrEnabled;
            port.Open();
            // Drops receive state left from an earlier session.
            ClearReceiveBuffer();
            // Mono 不會觸發 DataReceived，改由背景執行緒輪詢
            int session = ++pollingSession;
            // The session number is taken before the thread starts so the loop can detect a later
            // open; IsBackground keeps the thread from holding the process open.
            new Thread(() => PollReceivedData(session)) { IsBackground = true }.Start();
        }

        public void PortClose()
        {
            if (port.IsOpen)
            {
                // Closing makes the poller's IsOpen check fail, and a read that is still running
                // throws into the poller's catch.
                port.Close();
            }
        }

        /// <summary>
        /// 送出 command 與結尾 ';'，並等待 recvDataFixLength 位元組的回應 (0 表示不等待回應)
        /// </summary>
        /// <param name="withoutTerminator">true: 不附加結尾 ';'</param>
        /// <param name="isBinaryCommunication">false: 收到 ';' 即視為回應完成</param>
        public void SendCmd(IEnumerable<byte> command, bool withoutTerminator, bool isBinaryCommunication, int recvDataFixLength)
        {
            List<byte> data = command.ToList();
            if (!withoutTerminator)
            {
                data.Add(TERMINATOR);
            }
            lock (receiveLock)
            {
                // The reset happens under the lock before the write, so bytes already buffered are
                // not counted toward this reply.
                receiveBuffer.Clear();
                receivedData = new byte[0];
                expectedLength = recvDataFixLength;
                // UseSendExcmd forces ';'-ended replies even for binary exchanges.
                completeAtTerminator = UseSendExcmd || !isBinaryCommunication;
            }
            port.Write(data.ToArray(), 0, data.Count);
        }

        public void ClearReceiveBuffer()
        {
            lock (receiveLock)
            {
                receiveBuffer.Clear();
                receivedData = new byte[0];
            }
        }

        /// <summary>
        /// 完整的回應只交出一次，否則為空陣列
        /// </summary>
        public byte[] PopReceivedData
        {
            get
            {
                lock (receiveLock)
                {
                    // Swapping in an empty array returns each reply once; later reads get an empty
                    // array until the poller completes another.
                    byte[] data = receivedData;
                    receivedData = new byte[0];
                    return data;
                }
            }
        }

        private void PollReceivedData(int session)
        {
            try
            {
                // The loop ends when the port closes or a newer PortOpen changes pollingSession.
                while (port.IsOpen && session == pollingSession)
                {
                    int size = port.BytesToRead;
                    if (size <= 0)
                    {
                        Thread.Sleep(POLLING_INTERVAL_MS);
                        continue;
                    }
                    byte[] data = new byte[size];
                    // Read may return fewer bytes than asked for, so only the first size bytes are
                    // kept.
                    size = port.Read(data, 0, size);
                    lock (receiveLock)
                    {
                        receiveBuffer.AddRange(data.Take(size));
                        int length = -1;
                        if (completeAtTerminator)
                        {
                            // IndexOf returns -1 when no ';' has arrived, making length 0.
                            // Example: buffered "ID0;" gives length 4.
                            length = receiveBuffer.IndexOf(TERMINATOR) + 1;
                        }
                        // Without a ';', fall back to the fixed length. Example: expectedLength 5
                        // with 7 bytes buffered gives length 5, and 2 bytes stay for later.
                        if (length <= 0 && receiveBuffer.Count >= expectedLength)
                        {
                            length = expectedLength;
                        }
                        // Nothing completes while expectedLength is 0. Resetting it stops a second
                        // completion until SendCmd sets a new length.
                        if (expectedLength > 0 && length > 0)
                        {
                            receivedData = receiveBuffer.Take(length).ToArray();
                            receiveBuffer.RemoveRange(0, length);
                            expectedLength = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // 序列埠已關閉
            }
        }
    }
}
