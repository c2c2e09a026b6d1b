/*
 * Writes customer serial data with command 179. The Data setter hands the bytes to setDataBuffer,
 * and the getter reads them back out of the send buffer. The device's reply is checked only as an
 * acknowledgement.
 */
using System;
using System.ComponentModel;

public class CFrameSetCustSerial1 : CCrcFrame
{
	//
	// Constructor
	//
	public CFrameSetCustSerial1()
		: base("Set Customer Serial Version-1", 179, 8, 1)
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
