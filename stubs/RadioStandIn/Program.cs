// Stand-in for the radio (a device, not rebuilt here). It answers the program's CAT commands on
// standard input/output from its own state: a memory image file, a settings text file (EX values
// and DP-ID names) and a model code. socat joins it to a pseudo-terminal (see stubs/radio-line.sh).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RadioStandIn
{
    static class Program
    {
        // Size of the program's memory image (ADMS19 Database.TOTAL_MEMORY_USAGE)
        const int MEMORY_SIZE = 8999;
        const int A0_DATA_UNIT = 1024;
        const int DP_ID_COUNT = 24;
        const int DP_ID_LENGTH = 10;
        const byte ACK = 0x06;
        const byte TERMINATOR = (byte)';';
        const string DP_ID_KEY = "DPID";
        static readonly byte[] MATRIX_PATTERN = { 0x00, 0x01 };
        static readonly Encoding SJIS = Encoding.GetEncoding("Shift_JIS");

        static Stream input;
        static Stream output;
        static readonly Random random = new Random();
        static string imagePath;
        static string settingsPath;
        static string modelCode;
        static byte[] image;

        /// <summary>
        /// RadioStandIn.exe IMAGE_FILE SETTINGS_FILE [MODEL_CODE]
        /// </summary>
        static void Main(string[] args)
        {
            imagePath = args[0];
            settingsPath = args[1];
            modelCode = args.Length > 2 ? args[2] : "AH084M";
            if (!File.Exists(imagePath))
            {
                File.WriteAllBytes(imagePath, new byte[MEMORY_SIZE]);
            }
            image = File.ReadAllBytes(imagePath);
            if (!File.Exists(settingsPath))
            {
                File.WriteAllText(settingsPath, "", SJIS);
            }
            input = Console.OpenStandardInput();
            output = Console.OpenStandardOutput();
            while (true)
            {
                byte[] name = ReadBytes(2);
                if (name == null)
                {
                    return;
                }
                string command = Encoding.ASCII.GetString(name);
                if (command == "A1")
                {
                    Answer(ReadSummed(name, 0), () => EncodeFrame("A1", ToBigEndian((uint)image.Length, 3)));
                }
                else if (command == "A2")
                {
                    Answer(ReadSummed(name, 0), () => EncodeFrame("A2", Encoding.ASCII.GetBytes(modelCode.PadRight(6).Substring(0, 6)).Concat(MATRIX_PATTERN)));
                }
                else if (command == "A0")
                {
                    byte[] kind = ReadBytes(1);
                    bool isWrite = kind[0] == (byte)'W';
                    byte[] frame = ReadSummed(name.Concat(kind).ToArray(), 1 + 5 + (isWrite ? A0_DATA_UNIT : 0));
                    Answer(frame, () => isWrite ? WriteMemory(frame) : ReadMemory(frame));
                }
                else
                {
                    TextCommand(command + ReadText());
                }
            }
        }

        static byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int size = input.Read(buffer, read, count - read);
                if (size <= 0)
                {
                    return null;
                }
                read += size;
            }
            return buffer;
        }

        static string ReadText()
        {
            List<byte> text = new List<byte>();
            for (int b = input.ReadByte(); b >= 0 && b != TERMINATOR; b = input.ReadByte())
            {
                text.Add((byte)b);
            }
            return SJIS.GetString(text.ToArray());
        }

        /// <summary>
        /// Reads the rest of a binary frame (bodySize bytes, the sum and ';'); null when the sum is wrong
        /// </summary>
        static byte[] ReadSummed(byte[] head, int bodySize)
        {
            byte[] frame = head.Concat(ReadBytes(bodySize + 2)).ToArray();
            int sumIndex = frame.Length - 2;
            return Sum(frame.Take(sumIndex)) == frame[sumIndex] ? frame : null;
        }

        static void Answer(byte[] frame, Func<byte[]> reply)
        {
            Write(frame == null ? Encoding.ASCII.GetBytes("?;") : reply());
        }

        static void Write(byte[] data)
        {
            output.Write(data, 0, data.Length);
            output.Flush();
        }

        static byte Sum(IEnumerable<byte> data)
        {
            return (byte)data.Sum(b => b);
        }

        static byte[] ToBigEndian(uint value, int size)
        {
            return Enumerable.Range(0, size).Select(i => (byte)(value >> (8 * (size - 1 - i)))).ToArray();
        }

        /// <summary>
        /// header, key, each byte of body plus the key, sum, ';'
        /// </summary>
        static byte[] EncodeFrame(string header, IEnumerable<byte> body)
        {
            byte key = (byte)random.Next(0, 256);
            List<byte> frame = Encoding.ASCII.GetBytes(header).ToList();
            frame.Add(key);
            frame.AddRange(body.Select(b => (byte)(b + key)));
            frame.Add(Sum(frame));
            frame.Add(TERMINATOR);
            return frame.ToArray();
        }

        /// <summary>
        /// A0 frame: "A0", kind, key, enc(address 3, length 2, data)
        /// </summary>
        static byte[] Decode(byte[] frame, out int address, out int length)
        {
            byte key = frame[3];
            byte[] body = frame.Skip(4).Take(frame.Length - 6).Select(b => (byte)(b - key)).ToArray();
            address = (body[0] << 16) | (body[1] << 8) | body[2];
            length = (body[3] << 8) | body[4];
            return body.Skip(5).ToArray();
        }

        static byte[] ReadMemory(byte[] frame)
        {
            Decode(frame, out int address, out int length);
            byte[] data = new byte[A0_DATA_UNIT];
            Array.Copy(image, address, data, 0, Math.Min(length, image.Length - address));
            return EncodeFrame("A0R", ToBigEndian((uint)address, 3).Concat(ToBigEndian((uint)length, 2)).Concat(data));
        }

        static byte[] WriteMemory(byte[] frame)
        {
            byte[] data = Decode(frame, out int address, out int length);
            Array.Copy(data, 0, image, address, Math.Min(length, image.Length - address));
            File.WriteAllBytes(imagePath, image);
            return EncodeFrame("A0W", new[] { ACK });
        }

        /// <summary>
        /// EX read/set, DGDP, PS9; anything else gets "?;"
        /// </summary>
        static void TextCommand(string command)
        {
            Dictionary<string, string> settings = LoadSettings(out List<string> dpIds);
            if (command.StartsWith("EX") && command.Length >= 8)
            {
                string category = command.Substring(2, 6);
                if (command.Length == 8)
                {
                    settings.TryGetValue(category, out string value);
                    Write(SJIS.GetBytes("EX" + category + value + ";"));
                    return;
                }
                settings[category] = command.Substring(8);
                File.WriteAllLines(settingsPath, settings.Select(s => s.Key + "=" + s.Value).Concat(dpIds.Select(d => DP_ID_KEY + "=" + d)), SJIS);
            }
            else if (command == "DGDP")
            {
                List<byte> reply = Encoding.ASCII.GetBytes(command).ToList();
                reply.AddRange(new byte[] { 0, 0, 0, (byte)Math.Min(dpIds.Count, DP_ID_COUNT) });
                foreach (int i in Enumerable.Range(0, DP_ID_COUNT))
                {
                    reply.AddRange(Encoding.ASCII.GetBytes((i < dpIds.Count ? dpIds[i] : "").PadRight(DP_ID_LENGTH).Substring(0, DP_ID_LENGTH)));
                }
                reply.Add(TERMINATOR);
                Write(reply.ToArray());
            }
            else if (command != "PS9")
            {
                Write(Encoding.ASCII.GetBytes("?;"));
            }
        }

        /// <summary>
        /// Lines "LLMMSS=value" (EX settings) and "DPID=name"
        /// </summary>
        static Dictionary<string, string> LoadSettings(out List<string> dpIds)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            dpIds = new List<string>();
            foreach (string line in File.ReadAllLines(settingsPath, SJIS).Where(l => l.Contains('=')))
            {
                string key = line.Substring(0, line.IndexOf('='));
                string value = line.Substring(key.Length + 1);
                if (key == DP_ID_KEY)
                {
                    dpIds.Add(value);
                }
                else
                {
                    settings[key] = value;
                }
            }
            return settings;
        }
    }
}
