/*
 * Flashes the hex file in the working directory to a device over a serial port with a small
 * acknowledge-driven protocol. InitHexUpdate must run before RunHexUpdate. RunHexUpdate then spins
 * on CommandState, sending handshake, erase, erase-poll, each file line and reset in turn. Its
 * timeout check at 40 ms switches to Resend. The DataReceived handler readData runs on another
 * thread, assembles reply frames and moves CommandState to the next step when a checksum matches.
 * PreviousCommand records the last command sent, so a resend can repeat it and callers can poll
 * progress.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.IO;

namespace Hex_Flash_Utility
{
    /// <summary>
    /// Not built for reuse during a run: one instance holds the port, the file lines and the
    /// protocol state that the loop and the receive handler share.
    /// </summary>
    public class HexFlashUtility
    {
        /// <summary>
        /// Used by EncodeToHex to map each text character to a nibble value; a character missing
        /// from the table makes the lookup throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<byte, byte> AsciiTable = new Dictionary<byte, byte>()
        {
            {0x30, 0x0},
            {0x31, 0x1},
            {0x32, 0x2},
            {0x33, 0x3},
            {0x34, 0x4},
            {0x35, 0x5},
            {0x36, 0x6},
            {0x37, 0x7},
            {0x38, 0x8},
            {0x39, 0x9},
            {0x41, 0xA},
            {0x42, 0xB},
            {0x43, 0xC},
            {0x44, 0xD},
            {0x45, 0xE},
            {0x46, 0xF}
        };

        /// <summary>
        /// Collects bytes across several DataReceived events until a whole frame ending in CR LF is
        /// present.
        /// </summary>
        private List<byte> InputBuffer;
        /// <summary>
        /// Index of the next file line to send; the Program step post-increments it, so after a
        /// send it points one past the line awaiting acknowledgement.
        /// </summary>
        private int LineToSend;
        /// <summary>
        /// Set by Terminate or by a reset acknowledge; the loop checks it only at the top of each
        /// pass.
        /// </summary>
        private bool done;
        private COMMAND_STATE CommandState;
        /// <summary>
        /// Last command actually sent, used by Resend to repeat it and returned to callers as the
        /// visible state.
        /// </summary>
        private COMMAND_STATE PreviousCommand;

        /// <summary>
        /// Each element keeps its own trailing CR LF, so it can be written to the port unchanged.
        /// </summary>
        private string[] HexLines;
        private int TotalHexLines;
        private string ComPort;
        private SerialPort serialPort;

        /// <summary>
        /// Replaced with a fresh array on every receive event.
        /// </summary>
        private byte[] receivedData;
        private readonly object stateLock = new object(); // the timeout check and the acknowledges change CommandState one at a time

        public void Terminate()
        {
            done = true;
        }

        /// <summary>
        /// Returns the last command sent, not the internal waiting state, and Done once
        /// RunHexUpdate has left its loop.
        /// </summary>
        public COMMAND_STATE GetProgramState()
        {
            return PreviousCommand;
        }

        public int GetProgrammingProgress()
        {
            if(TotalHexLines == 0)
            {
                return 0;
            }
            else
            {
                // Integer percentage, e.g. LineToSend 50 of 200 lines gives 50 * 100 / 200 = 25;
                // the zero check covers calls before InitHexUpdate has read the file.
                return (LineToSend * 100 / TotalHexLines);
            }
        }

        public void ClosePort()
        {
            if(serialPort != null && serialPort.IsOpen)
            {
                serialPort.Close();
            }
        }

        public void InitHexUpdate(string ComPort) 
        {
            InputBuffer = new List<byte>();

            LineToSend = 0;
            done = false;
            CommandState = COMMAND_STATE.Handshake;
            PreviousCommand = COMMAND_STATE.Handshake;

            // Inserting a marker after every CR LF and splitting on it keeps each CR LF with its
            // line; a file ending in CR LF yields a last empty element, which is still counted in
            // TotalHexLines.
            HexLines = File.ReadAllText("Master100Production.hex").Replace("\r\n", "\r\n?").Split('?');
            TotalHexLines = HexLines.Count();

            this.ComPort = ComPort;
            serialPort = new SerialPort();
            // The handler is attached before the port is configured and opened, so replies to the
            // first handshake are not missed.
            serialPort.DataReceived += new SerialDataReceivedEventHandler(readData);
        }

        public void RunHexUpdate()
        {
            serialPort.PortName = ComPort;
            serialPort.BaudRate = 115200;
            serialPort.Parity = Parity.Even;
            serialPort.DataBits = 8;
            serialPort.StopBits = StopBits.One;
            serialPort.Handshake = Handshake.None;

            try
            {
                // On failure the method returns early, leaving done false and PreviousCommand at
                // Handshake.
                serialPort.Open();
                Console.WriteLine("Com port open");
            }
            catch
            {
                Console.WriteLine("Could not open serial port!");
                return;
            }

            // Reset by every send step and by Resend, so the 40 ms timeout is measured from the
            // latest transmission.
            DateTime stopwatch = DateTime.Now;

            // Busy loop with no sleep: each pass either sends one command or checks the timeout.
            while(!done)
            {
                switch(CommandState)
                {
                    case COMMAND_STATE.AwaitingResponse:
                    {
                        lock (stateLock)
                        {
                            // State is rechecked inside the lock because an acknowledge may have
                            // changed it between the switch and taking the lock.
                            if(CommandState == COMMAND_STATE.AwaitingResponse && DateTime.Now.Subtract(stopwatch).TotalMilliseconds > 40)
                            {
                                CommandState = COMMAND_STATE.Resend;
                            }
                        }

                    } break;

                    case COMMAND_STATE.Handshake:
                    {
                        Console.WriteLine("Requesting Handshake");
                        stopwatch = DateTime.Now;

                        SerialSend(serialPort, GetCommand(COMMAND_TYPE.CMD_HANDSHAKE));
                        PreviousCommand = COMMAND_STATE.Handshake;
                        CommandState = COMMAND_STATE.AwaitingResponse;
                    } break;

                    case COMMAND_STATE.Erase:
                    {
                        Console.WriteLine("Requesting Erase...");
                        stopwatch = DateTime.Now;

                        SerialSend(serialPort, GetCommand(COMMAND_TYPE.CMD_ERASE));
                        PreviousCommand = COMMAND_STATE.Erase;
                        CommandState = COMMAND_STATE.AwaitingResponse;
                    } break;

                    case COMMAND_STATE.PollEraseComplete:
                    {
                        Console.WriteLine("Requesting Erase Comlete Confirmation...");
                        stopwatch = DateTime.Now;

                        SerialSend(serialPort, GetCommand(COMMAND_TYPE.CMD_POLL_ERASE));
                        PreviousCommand = COMMAND_STATE.PollEraseComplete;
                        CommandState = COMMAND_STATE.AwaitingResponse;
                    } break;

                    case COMMAND_STATE.Program:
                    {
                        Console.WriteLine("Requesting Program - line " + LineToSend);
                        stopwatch = DateTime.Now;

                        Console.WriteLine((LineToSend*100d / TotalHexLines)+ "% complete");

                        // The post-increment means a reply to line n finds LineToSend already at n
                        // + 1, so the next Program step sends the following line.
                        SerialSend(serialPort, HexLines[LineToSend++]); 
                        PreviousCommand = COMMAND_STATE.Program;
                        CommandState = COMMAND_STATE.AwaitingResponse;
                    } break;

                    case COMMAND_STATE.Reset:
                    {
                        Console.WriteLine("Requesting Reset");
                        stopwatch = DateTime.Now;

                        SerialSend(serialPort, GetCommand(COMMAND_TYPE.CMD_RESET));
                        PreviousCommand = COMMAND_STATE.Reset;
                        CommandState = COMMAND_STATE.AwaitingResponse;
                    } break;

                    // Reached by the 40 ms timeout or by a resend request from the device.
                    case COMMAND_STATE.Resend:
                    {
                        Console.WriteLine("Resending previous command\n");
                        stopwatch = DateTime.Now;

                        CommandState = PreviousCommand;

                        if(CommandState == COMMAND_STATE.Program)
                        {
                            LineToSend --;
                        }
                    } break;

                    default: break;
                }
            }

            PreviousCommand = COMMAND_STATE.Done;
            serialPort.Close();
        }

        /// <summary>
        /// Runs on the serial port's event thread, separately from the RunHexUpdate loop.
        /// </summary>
        private void readData(object sender, SerialDataReceivedEventArgs e)
        {          
            int dataSize = serialPort.BytesToRead;
            receivedData = new byte[dataSize];

            serialPort.Read(receivedData, 0, dataSize);
            InputBuffer.AddRange(receivedData);

            // Drops any bytes before the frame start character, so noise between frames is
            // discarded.
            while (InputBuffer.Count > 0 && InputBuffer[0] != ':')
            {
                InputBuffer.RemoveAt(0);
            }

            // A frame is complete only when the buffer ends in CR LF; until then bytes simply
            // accumulate for the next event.
            if ((InputBuffer.Count > 3) && (InputBuffer[InputBuffer.Count - 2] == 13) && (InputBuffer[InputBuffer.Count - 1] == 10))
            {
                // The sum covers the bytes between the start character and the checksum byte,
                // which sits just before CR LF.
                byte check = ComputeChecksum(InputBuffer.GetRange(1, InputBuffer.Count - 4).ToArray());
                byte receivedChecksum = InputBuffer[InputBuffer.Count - 3];
                if (check == receivedChecksum)
                {                  
                    // Byte 4 carries the record type and byte 5 the acknowledge code; the enum
                    // values follow declaration order, so command records are type 6 and handshake
                    // acknowledges are code 0.
                    if (InputBuffer[4] == (byte) RECORD_TYPE.REC_COMMAND) // command frame
                    lock (stateLock)
                    {
                        switch((ACK_TYPE) InputBuffer[5])
                        {
                            case ACK_TYPE.ACK_HANDSHAKE:
                            {
                                Console.WriteLine("Handshake acknowledge received\n");
                                CommandState = COMMAND_STATE.Erase;
                            }
                            break;

                            case ACK_TYPE.ACK_ERASE:
                            {
                                Console.WriteLine("Erase acknowledge received\n");
                                CommandState = COMMAND_STATE.PollEraseComplete;
                            }
                            break;

                            case ACK_TYPE.ACK_ERASE_COMPLETE:
                            {
                                Console.WriteLine("Erase complete acknowledge received\n");
                                CommandState = COMMAND_STATE.Program;
                            }
                            break;

                            // Each line acknowledge sends the next line, without a bounds check
                            // against TotalHexLines.
                            case ACK_TYPE.ACK_PROGRAM_LINE:
                            {
                                Console.WriteLine("Program acknowledge received\n");
                                CommandState = COMMAND_STATE.Program;
                            }
                            break;

                            case ACK_TYPE.ACK_PROGRAM_COMPLETE:
                            {
                                Console.WriteLine("Program complete acknowledge received\n");
                                CommandState = COMMAND_STATE.Reset;
                            }
                            break;

                            // Ends the loop instead of changing state; RunHexUpdate then marks
                            // Done and closes the port.
                            case ACK_TYPE.ACK_RESET:
                            {
                                Console.WriteLine("Reset acknowledge received\n");
                                done = true;
                            }
                            break;

                            case ACK_TYPE.ACK_REQUEST_RESEND:
                            {
                                Console.WriteLine("Resend requested\n");
                                CommandState = COMMAND_STATE.Resend;
                            }
                            break;
                            // Unknown acknowledge codes leave the state alone, so the timeout in
                            // the loop causes a resend.
                            default:
                            break;
                        }
                    }                      
                }

                // Cleared after every complete frame, whether or not its checksum matched; a bad
                // frame is dropped and the 40 ms timeout triggers a resend.
                InputBuffer = new List<byte>();
            }
        }

        private static void SerialSend(SerialPort sp, byte[] data)
        {
            sp.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Writes the text as is, so the caller must include any CR LF.
        /// </summary>
        private static void SerialSend(SerialPort sp, string data)
        {
            sp.Write(data);
        }

        private enum RECORD_TYPE
        {
            REC_DATA,
            REC_END_OF_FILE,
            REC_EXTENDED_SEGMENT_ADDR,
            REC_START_SEGMENT_ADDR,
            REC_EXTENDED_LINEAR_ADDR,
            REC_START_LINEAR_ADDR,
            REC_COMMAND,
            REC_INVALID
        };

        private enum ACK_TYPE
        {
            ACK_HANDSHAKE,
            ACK_ERASE,
            ACK_ERASE_COMPLETE,
            ACK_PROGRAM_LINE,
            ACK_PROGRAM_COMPLETE,
            ACK_RESET,
            ACK_REQUEST_RESEND
        };

        private enum COMMAND_TYPE
        {
            CMD_NO_OP,
            CMD_HANDSHAKE,
            CMD_ERASE,
            CMD_POLL_ERASE,
            CMD_PROGRAM,
            CMD_RESET,
            CMD_INVALID
        };
        /// <summary>
        /// Fixed command records written as text; types without a record return an empty string.
        /// </summary>
        private static string GetCommand(COMMAND_TYPE CommandType)
        {
            switch (CommandType)
            {
                case COMMAND_TYPE.CMD_HANDSHAKE:
                    return ":0100000601F8\r\n";
                case COMMAND_TYPE.CMD_ERASE:
                    return ":0100000602F7\r\n";
                case COMMAND_TYPE.CMD_POLL_ERASE:
                    return ":0100000603F6\r\n";
                case COMMAND_TYPE.CMD_RESET:
                    return ":0100000605F4\r\n";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Two's-complement of the byte sum, wrapping on overflow: bytes 0x01 and 0x02 sum to 0x03,
        /// XOR 0xff gives 0xFC, plus one gives 0xFD, so data plus checksum adds to zero modulo 256.
        /// </summary>
        private static byte ComputeChecksum(byte[] data)
        {
            byte checksum = 0x0;
            for (int i = 0; i < data.Count(); i++)
            {
                checksum += data[i];
            }
            checksum = (byte)((checksum ^ 0xff) + 1);
            return checksum;
        }

        /// <summary>
        /// Turns a text record into bytes: the first character and the last two are copied as is,
        /// and each character pair between them becomes one byte.
        /// </summary>
        private static byte[] EncodeToHex(string ToConvert)
        {
            // Keeps three passthrough bytes plus one per pair, e.g. 15 characters give (15 - 3) /
            // 2 + 3 = 9 bytes.
            int ToConvertLength = ((ToConvert.Length - 3) / 2) + 3;
            byte[] converted = new byte[ToConvertLength];

            converted[0] = (byte) ToConvert[0];
            converted[ToConvertLength - 1] = (byte) ToConvert[ToConvert.Length - 1];
            converted[ToConvertLength - 2] = (byte) ToConvert[ToConvert.Length - 2];

            int CurrentIndex = 1;
            int CurrentChar = 1;

            while (CurrentChar < ToConvert.Length - 2)
            {
                byte starter = AsciiTable[(byte)ToConvert[CurrentChar]];
                byte follower = AsciiTable[(byte)ToConvert[CurrentChar + 1]];

                // The first character of a pair becomes the high nibble, the second the low
                // nibble.
                converted[CurrentIndex] = (byte) ((starter << 4) + follower);

                CurrentChar += 2;
                CurrentIndex++;
            }

            return converted;
        }
    }

    /// <summary>
    /// Public because GetProgramState hands these values to callers.
    /// </summary>
    public enum COMMAND_STATE
    {
        AwaitingResponse,
        Handshake,
        Erase,
        PollEraseComplete,
        Program,
        Reset,
        Resend,
        Done
    }
}
