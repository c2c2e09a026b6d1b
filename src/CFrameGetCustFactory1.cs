/*
 * Sends the first customer factory version request and keeps the reply's data buffer, which Hex
 * shows as hex text.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;

//
//	Base class
//

public class CFrameGetCustFactory1 : CCrcFrame
{
	protected byte[] m_data;

    public CFrameGetCustFactory1()
		: base("Get Customer Factory Version-1", 149, 19)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 25);
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 11);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 16, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}

	[DisplayName("Data")]
	[Category("Response")]
	public String Hex
	{
		get
		{
			return CStringConverter.ToHex(m_data);
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		int err = base.check_answer(answer);
		
		// A failed check stores null in place of the previous answer's data, so Hex is built from
		// null and not from stale bytes.
		m_data = (err == 0) ? (byte[])getDataBuffer(answer) : null;
		
		return err;
	}
};
