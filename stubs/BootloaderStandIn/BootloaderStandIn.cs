// Stand-in for the controller's bootloader (a device, not rebuilt here): takes the Intel HEX records that
// HexFlashUtility sends over a serial port, answers each with the acknowledge frame it checks, keeps the data
// records in a memory image and saves that image after the reset, one "ADDRESS BYTE" line (hex) a byte.
// Usage: BootloaderStandIn PORT IMAGE_FILE
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace BootloaderStandIn
{
    static class Program
    {
        // acknowledges, as HexFlashUtility's ACK_TYPE numbers them
        const byte AckHandshake = 0, AckErase = 1, AckEraseComplete = 2, AckProgramLine = 3, AckProgramComplete = 4, AckReset = 5, AckResend = 6;

        static readonly SortedDictionary<long, byte> memory = new SortedDictionary<long, byte>();
        static long upperAddress;

        static void Main(string[] args)
        {
            var port = new SerialPort(args[0], 115200, Parity.Even, 8, StopBits.One);
            port.Open();
            string pending = "";
            var buffer = new byte[4096];
            while (true)
            {
                pending += Encoding.ASCII.GetString(buffer, 0, port.Read(buffer, 0, buffer.Length));
                int end;
                while ((end = pending.IndexOf("\r\n", StringComparison.Ordinal)) >= 0)
                {
                    string record = pending.Substring(0, end).Trim();
                    pending = pending.Substring(end + 2);
                    if (!record.StartsWith(":"))
                        continue;
                    Console.WriteLine(record);
                    byte ack = Answer(record, args[1]);
                    byte[] frame = { (byte)':', 0x01, 0x00, 0x00, 0x06, ack, 0, (byte)'\r', (byte)'\n' };
                    frame[6] = (byte)-(frame[1] + frame[2] + frame[3] + frame[4] + frame[5]);
                    port.Write(frame, 0, frame.Length);
                }
            }
        }

        static byte Answer(string record, string imageFile)
        {
            byte[] bytes;
            try
            {
                bytes = Enumerable.Range(0, (record.Length - 1) / 2).Select(i => Convert.ToByte(record.Substring(1 + 2 * i, 2), 16)).ToArray();
            }
            catch (FormatException)
            {
                return AckResend;
            }
            if (bytes.Length < 5 || bytes.Length != bytes[0] + 5 || bytes.Aggregate(0, (sum, b) => sum + b) % 256 != 0)
                return AckResend;
            int address = bytes[1] << 8 | bytes[2];
            byte type = bytes[3];
            byte[] data = bytes.Skip(4).Take(bytes[0]).ToArray();
            switch (type)
            {
                case 0: // data
                    for (int i = 0; i < data.Length; i++)
                        memory[(upperAddress << 16) + address + i] = data[i];
                    return AckProgramLine;
                case 1: // end of file
                    return AckProgramComplete;
                case 4: // extended linear address: the upper 16 bits
                    upperAddress = data[0] << 8 | data[1];
                    return AckProgramLine;
                case 2: case 3: case 5: // segment address and start records
                    return AckProgramLine;
                case 6: // command
                    switch (data[0])
                    {
                        case 1: return AckHandshake;
                        case 2: memory.Clear(); upperAddress = 0; return AckErase;
                        case 3: return AckEraseComplete;
                        case 5:
                            File.WriteAllLines(imageFile, memory.Select(kv => kv.Key.ToString("X8") + " " + kv.Value.ToString("X2")));
                            return AckReset;
                    }
                    break;
            }
            return AckResend;
        }
    }
}
