/*
 * Base for frames that start with a command byte and end with a checksum of the bytes before it.
 * Subclasses call setCrc after every change, and check tests a received array against the same
 * checksum.
 */
using System;

public class CDlnbFrame : CFilter
{
    public static bool check(byte[] data)
    {
        if (data == null || data.Length < 2)
            return false;
        return (data[data.Length - 1] == crc8(data));
    }

    public static byte crc8(byte[] data)
    {
        UInt16 crc = 0x0000;
        // Skips the last byte, which holds the checksum itself. XOR with 0x8380 followed by the
        // shift amounts to a CRC-8 with polynomial 0x07 kept in the high byte; e.g. {0x01, x}
        // gives 0x07.
        for (int i = 0; i < data.Length - 1; i++)
        {
            crc ^= (UInt16)(((UInt16)data[i]) << 8);
            for (int j = 0; j < 8; j++)
            {
                if ((crc & 0x8000) != 0)
                    crc = (UInt16)(crc ^ 0x8380);
                crc = (ushort)(crc << 1);
            }
        }

        return (byte)((crc & 0xFF00) >> 8);
    }

    protected CDlnbFrame(String name, byte cmd, int sendMax)
    : base("[Dlnb] " + name, sendMax, 0)
    {
        m_flag = (uint)CFilter.FLAG.DLNB;
        m_frame.toggle = false;
        m_frame.send[0] = cmd;
        m_frame.sleep = 3;
    }

    protected void setCrc() { m_frame.send[m_frame.send.Length - 1] = crc8(m_frame.send); }
}
