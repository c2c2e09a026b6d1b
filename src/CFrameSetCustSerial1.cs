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
		Support[(OS)UNIT.SX2] = CCompiler.bgc(0x02, 0x01, 0x01, 0x0c);
		Support[(OS)UNIT.STB] = CCompiler.bgc(0x00, 0x00, 0x00, 0x0b);
		Support[(OS)UNIT.UCI] = CCompiler.bgc(0x00, 0x0e, 0x00, 0x00);
		Support[(OS)UNIT.CKY] = CCompiler.bgc(0x00, 0x00, 0x00, 0x01);
	}

	//
	// Properties
	//
	[Category("Properties")]
	public byte[] Data {
		get {
			// Data reads back the payload part of the send buffer, as last set.
			byte[] data = getDataBuffer(m_frame.send);
			return data;
		}
		set {
			// The payload length accepted here is handled by setDataBuffer.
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
