/*
 * Command-167 frame that carries a 32-bit CRC as a big-endian payload. The constructor stores the
 * CRC through the CRC setter. fromArray builds one with CRC 0 and keeps it only if probe(data, 2,
 * 3) matches.
 */
using System;
using System.ComponentModel;

internal class CNvramCodeRelocate : CCrcFrame
{
	//
	// Constructor from data
	//
	public static CNvramCodeRelocate fromArray(byte[] data)
	{
		CNvramCodeRelocate f = null;

		f = new CNvramCodeRelocate(0);

		// then try to correlate to the incoming data
		return f.probe(data, 2, 3) ? f : null;
	}

	//
	// Constructor
	//
	public CNvramCodeRelocate(UInt32 crc)
		: base("Code Relocate", 167, 4, 0)
	{
		Support[OS.BROADCOM] = Program.ToUInt32(0, 0, 0, 0x14);

		m_flag = 0x10000;
		m_frame.sleep = 15;

		CRC = crc;
	}

	//
	// Properties
	//
	[Category("Properties")]
	public UInt32 CRC {
		get {
			return (UInt32)(m_frame.send[2] << 24 | m_frame.send[3] << 16 | m_frame.send[4] << 8 | m_frame.send[5]);
		}
		set {
			byte[] data = new byte[4];

			// Most significant byte first: 0x12345678 is sent as 12 34 56 78.
			data[0] = (byte)(value >> 24);
			data[1] = (byte)(value >> 16);
			data[2] = (byte)(value >> 8);
			data[3] = (byte)value;

			setDataBuffer(data);
		}
	}
}
