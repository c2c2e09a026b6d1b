/*
 * Requests a GPADC reading and stores the reply as a millivolt value, which the GPADC property
 * exposes.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//

public class CFrameGetGPADC : CCrcFrame
{
	protected int m_gpadc; // mV

	public static CFrameGetGPADC fromArray(byte[] data)
	{
		CFrameGetGPADC f = new CFrameGetGPADC();
		return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
	}

    public CFrameGetGPADC()
		: base("Get GPADC Value", 148, 5)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 25);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 16, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}

	[Category("Response")]
    [Description("Value in mV")]
	public int GPADC
	{
		get
		{
			return m_gpadc;
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		int err = base.check_answer(answer);
		
		// Read as an unsigned big-endian 16-bit value, unlike the signed power reply: bytes 0C E4
		// give 3300 mV, and a failed check gives 0.
		m_gpadc = (err == 0) ? ((answer[2] << 8) | answer[3]) : 0;
		
		return err;
	}
};
