/*
 * Checks Packet's Modbus RTU framing: requests built with SetPacketCommand, and replies passed to
 * DecodeRawDataIntoPacket and checked by their CRC. Reply builds a device answer by appending a
 * computed CRC. A packet decodes a reply against the request it last held, so the address and
 * count come from that request.
 */
using System.Collections.Generic;
using PassiveControllerData;
using PassiveControllerEntites;
using Xunit;

public class PacketTests
{
    [Fact]
    public void RequestFramesCarryTheModbusCrcLowByteFirst()
    {
        var packet = new Packet();
        packet.SetPacketCommand(1, FunctionCodes.READ_HOLDING_REGS, 0, 10);
        // Slave 1, function 3, start 0, count 10, then the CRC with its low byte first.
        Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD }, packet.GetPacketCommandBytes());
        packet.SetPacketCommand(1, FunctionCodes.WRITE_HOLDING_REGS, 1, 3, 1);
        Assert.Equal(new byte[] { 0x01, 0x06, 0x00, 0x01, 0x00, 0x03, 0x98, 0x0B }, packet.GetPacketCommandBytes());
    }

    // a reply as the device sends it: the frame and its CRC
    static List<byte> Reply(params byte[] frame)
    {
        var bytes = new List<byte>(frame);
        int crc = 0xFFFF;
        // Modbus CRC-16: start at 0xFFFF, XOR each byte in, then shift right eight times, XORing
        // 0xA001 whenever the bit shifted out was 1.
        foreach (byte b in frame) { crc ^= b; for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1; }
        bytes.Add((byte)crc);
        bytes.Add((byte)(crc >> 8));
        return bytes;
    }

    [Fact]
    public void ReadRepliesKeepTheRequestAddressAndDecodeSignedRegisters()
    {
        var packet = new Packet();
        packet.SetPacketCommand(1, FunctionCodes.READ_ANALOG_INPUT, 2304, 2);
        // Slave 1, function 4, four data bytes; 0xFF38 reads as signed -200 and 0x012C as 300.
        packet.DecodeRawDataIntoPacket(Reply(1, 4, 4, 0xFF, 0x38, 0x01, 0x2C));
        Assert.True(packet.HasValidData());
        Assert.Equal(FunctionCodes.READ_ANALOG_INPUT, packet.GetFunctionCode());
        // The reply carries no address, so 2304 is kept from the request.
        Assert.Equal(2304, packet.GetDataAddress());
        Assert.Equal(2, packet.GetNumberDataPoints());
        Assert.Equal(-200, packet.GetData(0));
        Assert.Equal(300, packet.GetData(1));

        packet.SetPacketCommand(7, FunctionCodes.READ_HOLDING_REGS, 535, 1);
        packet.DecodeRawDataIntoPacket(Reply(7, 3, 2, 0x21, 0xEE));
        var copy = new Packet();
        copy.CopyPacket(packet);
        Assert.True(copy.HasValidData());
        Assert.Equal(7, copy.GetSlaveID());
        Assert.Equal(535, copy.GetDataAddress());
        Assert.Equal(1, copy.GetDataCount());
        Assert.Equal(8686, copy.GetData(0));
    }

    [Fact]
    public void WriteReplyEchoesItsAddress()
    {
        var packet = new Packet();
        packet.SetPacketCommand(1, FunctionCodes.WRITE_HOLDING_REGS, 603, 1, 1);
        // A single-register write reply echoes the request, so the request frame itself is decoded
        // as the reply.
        packet.DecodeRawDataIntoPacket(packet.GetPacketCommandBytes());
        Assert.True(packet.HasValidData());
        Assert.Equal(FunctionCodes.WRITE_HOLDING_REGS, packet.GetFunctionCode());
        Assert.Equal(603, packet.GetDataAddressDecoded());
    }

    [Fact]
    public void BadCrcAndExceptionRepliesAreNotValidData()
    {
        var packet = new Packet();
        packet.SetPacketCommand(1, FunctionCodes.READ_HOLDING_REGS, 0, 1);
        var bad = Reply(1, 3, 2, 0x00, 0x05);
        // Flipping the CRC high byte makes the check fail without marking an exception.
        bad[bad.Count - 1] ^= 0xFF;
        packet.DecodeRawDataIntoPacket(bad);
        Assert.False(packet.HasException());
        Assert.False(packet.HasValidData());

        // Function 0x83 is 3 with the high bit set, the Modbus exception form, and the byte after
        // it, 2, is the exception code.
        packet.DecodeRawDataIntoPacket(Reply(1, 0x83, 2));
        Assert.True(packet.HasException());
        Assert.Equal(2, packet.exceptionResponse);
        Assert.False(packet.HasValidData());
    }
}
