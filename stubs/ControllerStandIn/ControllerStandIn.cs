// Stand-in for the passive harmonic filter controller (a device, not rebuilt here): a Modbus RTU slave on a
// serial port, answering with what the project's code expects of the device and nothing more.
// Usage: ControllerStandIn PORT [ADDR=VALUE ...]
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace ControllerStandIn
{
    static class Program
    {
        const int HoldingCount = 0x3BE; // 0..0x3BD, the end of UiParameterMap
        const int InputCount = 2904;    // 12 traces of 192 samples, then 12 spectra of 50 bins
        static readonly int[] holding = new int[HoldingCount];
        static readonly int[] input = new int[InputCount];
        static int slaveID = 1;

        static void Main(string[] args)
        {
            holding[12] = 'A' | 'B' << 8; // DSP_SW_VER, two letters, low byte first
            holding[13] = 0x67;           // DSP_MODEL_NUM: HGP_480V_60Hz
            holding[258] = 0;             // PARAM_ACCESS_LEVEL_RO: user
            for (int i = 1; i < args.Length; i++)
            {
                string[] pair = args[i].Split('=');
                holding[int.Parse(pair[0])] = int.Parse(pair[1]);
            }
            FillSignals();

            var port = new SerialPort(args[0], 19200, Parity.Even, 8, StopBits.One) { ReadTimeout = 50 };
            port.Open();
            var frame = new List<byte>();
            while (true)
            {
                try
                {
                    frame.Add((byte)port.ReadByte());
                }
                catch (TimeoutException)
                {
                    frame.Clear(); // a partial frame is dropped
                    continue;
                }
                if (frame.Count < 8) // every request the program sends is 8 bytes long
                    continue;
                byte[] reply = Answer(frame.ToArray());
                frame.Clear();
                if (reply != null)
                    port.Write(reply, 0, reply.Length);
            }
        }

        // three-phase sines with one harmonic, in tenths of volts and amps, 128 samples a cycle,
        // and their spectra: bin k is harmonic k+1 in tenths of a percent of the fundamental
        static void FillSignals()
        {
            for (int signal = 0; signal < 12; signal++)
            {
                bool voltage = signal / 3 % 2 == 0; // V_LINE, I_LINE, V_LOAD, I_LOAD, three each
                double amplitude = voltage ? 6790 : 1000;
                int harmonic = voltage ? 5 : 7;
                double size = voltage ? 0.05 : 0.2;
                double phase = signal % 3 * 2 * Math.PI / 3;
                for (int n = 0; n < 192; n++)
                {
                    double angle = 2 * Math.PI * n / 128 - phase;
                    input[signal * 192 + n] = (int)Math.Round(amplitude * (Math.Sin(angle) + size * Math.Sin(harmonic * angle)));
                }
                input[2304 + signal * 50] = 1000;
                input[2304 + signal * 50 + harmonic - 1] = (int)(size * 1000);
            }
        }

        static byte[] Answer(byte[] request)
        {
            if (Crc(request, 6) != (request[6] | request[7] << 8) || request[0] != slaveID)
                return null;
            int code = request[1];
            int address = request[2] << 8 | request[3];
            int countOrValue = request[4] << 8 | request[5];
            Console.WriteLine("id {0} function {1} address {2} count/value {3}", request[0], code, address, countOrValue);
            var reply = new List<byte> { request[0], request[1] };
            if (code == 3 || code == 4)
            {
                int[] registers = code == 3 ? holding : input;
                if (address + countOrValue > registers.Length)
                    return Exception(reply, 2);
                reply.Add((byte)(2 * countOrValue));
                for (int i = address; i < address + countOrValue; i++)
                {
                    reply.Add((byte)(registers[i] >> 8));
                    reply.Add((byte)registers[i]);
                }
            }
            else if (code == 6)
            {
                if (address >= HoldingCount)
                    return Exception(reply, 2);
                Write(address, (short)countOrValue);
                reply.AddRange(new[] { request[2], request[3], request[4], request[5] });
            }
            else
                return Exception(reply, 1);
            return WithCrc(reply);
        }

        static void Write(int address, int value)
        {
            holding[address] = value;
            if (address == 500) // PARAM_USER_CMD_REQ
            {
                if (value == 21) holding[258] = 0;
                if (value == 25 && holding[536] == 7878) holding[258] = 1;
                if (value == 30 && holding[536] == 8686) holding[258] = 2;
            }
            if (address == 603 && value == 1) // MB_SAVE_SET_FLAG: take the new slave address
            {
                slaveID = holding[600];
                holding[603] = 2;
            }
        }

        static byte[] Exception(List<byte> reply, byte exceptionCode)
        {
            reply[1] |= 0x80;
            reply.Add(exceptionCode);
            return WithCrc(reply);
        }

        static byte[] WithCrc(List<byte> frame)
        {
            int crc = Crc(frame.ToArray(), frame.Count);
            frame.Add((byte)crc);
            frame.Add((byte)(crc >> 8));
            return frame.ToArray();
        }

        static int Crc(byte[] bytes, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return crc;
        }
    }
}
