/*
 * Command-180 counterpart of the version-1 setter. Data is stored through setDataBuffer and read
 * back from m_frame.send with getDataBuffer, and check_answer accepts the reply only through
 * check_ack.
 */
using System;
using System.ComponentModel;

public class CFrameSetCustSerial2 : CCrcFrame
{
	//
	// Constructor
	//
	public CFrameSetCustSerial2()
		: base("Set Customer Serial Version-2", 180, 8, 1)
	{
		Support[OS.SELLADOR] = Program.ToUInt32(0x02, 0x01, 0x01, 0x0c);
		Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x0b);
		Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x0e, 0x00, 0x00);
		Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);
	}

	//
	// Properties
	//
	[Category("Properties")]
	public byte[] Data {
		get {
			return getDataBuffer(m_frame.send);
		}
		set {
			setDataBuffer(value);
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		return check_ack(answer);
	}
}
