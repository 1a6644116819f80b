using System.Collections.Generic;
using PassiveControllerEntites;

namespace PassiveControllerData
{
    /// <summary>
    /// A Modbus RTU frame: the request PCData sends and the reply it decodes.
    /// </summary>
    public class Packet
    {
        /// <summary>
        /// Request bytes without the CRC. GetPacketCommandBytes appends the CRC on every call.
        /// </summary>
        private List<byte> command = new List<byte>();
        private List<byte> raw = new List<byte>();
        private int dataAddress; // start address of the request, since a read reply carries none

        public int exceptionResponse { get; private set; }

        // read request (3 or 4): id, code, address, count
        public void SetPacketCommand(int slaveID, FunctionCodes functionCode, int address, int count)
        {
            dataAddress = address;
            // Address and count go high byte first, so address 500 (0x01F4) is sent as 0x01, 0xF4.
            // Only the low 16 bits of each are kept.
            command = new List<byte> { (byte)slaveID, (byte)functionCode, (byte)(address >> 8), (byte)address, (byte)(count >> 8), (byte)count };
        }

        // write of one register (6): id, code, address, value
        public void SetPacketCommand(int slaveID, FunctionCodes functionCode, int address, int value, int count)
        {
            // The value is passed in the count slot, so the frame is id, code, address, value. The
            // count argument is not sent.
            SetPacketCommand(slaveID, functionCode, address, value);
        }

        public List<byte> GetPacketCommandBytes()
        {
            // Works on a copy, so command never holds a CRC and repeated calls don't append it
            // twice.
            List<byte> bytes = new List<byte>(command);
            int crc = Crc(bytes, bytes.Count);
            bytes.Add((byte)crc);
            bytes.Add((byte)(crc >> 8));
            return bytes;
        }

        public void DecodeRawDataIntoPacket(List<byte> raw)
        {
            this.raw = new List<byte>(raw);
            // An exception reply carries the exception code in byte 2. Any other reply gives 0.
            exceptionResponse = HasException() ? raw[2] : 0;
        }

        public bool HasValidData()
        {
            int n = raw.Count;
            // At least 4 bytes are needed before the two CRC bytes are read. The CRC arrives low
            // byte first, so 0x12, 0x34 compares as 0x3412.
            return n >= 4 && !HasException() && Crc(raw, n - 2) == (raw[n - 2] | raw[n - 1] << 8);
        }

        public bool HasException()
        {
            // An exception reply sets the top bit of the function code, so 3 comes back as 0x83.
            return raw.Count > 2 && (raw[1] & 0x80) != 0;
        }

        public int GetSlaveID()
        {
            return raw[0];
        }

        public FunctionCodes GetFunctionCode()
        {
            return (FunctionCodes)raw[1];
        }

        public int GetDataAddress()
        {
            return dataAddress;
        }

        // the address a write reply echoes
        public int GetDataAddressDecoded()
        {
            return raw[2] << 8 | raw[3];
        }

        public int GetNumberDataPoints()
        {
            // Byte 2 of a read reply is the byte count, at two bytes per register, so 6 means 3
            // registers.
            return raw[2] / 2;
        }

        public int GetDataCount()
        {
            return GetNumberDataPoints();
        }

        // register i of a read reply as a signed 16-bit value
        public int GetData(int i)
        {
            // Data starts after the id, code and byte count. The cast sign-extends, so 0xFF, 0xFE
            // gives -2.
            return (short)(raw[3 + 2 * i] << 8 | raw[4 + 2 * i]);
        }

        public void CopyPacket(Packet other)
        {
            command = new List<byte>(other.command);
            raw = new List<byte>(other.raw);
            dataAddress = other.dataAddress;
            exceptionResponse = other.exceptionResponse;
        }

        // Modbus CRC-16: polynomial 0xA001, start 0xFFFF, sent low byte first
        private static int Crc(List<byte> bytes, int length)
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
