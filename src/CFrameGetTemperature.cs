/*
 * Requests the device temperature and stores the third reply byte, or a marker value when the
 * reply fails the base check.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//

public class CFrameGetTemperature : CCrcFrame
{
	/// <summary>
	/// 256 lies just outside the 0..255 range that one reply byte can hold, so it cannot be
	/// mistaken for a real reading.
	/// </summary>
	public static int INVALID_TEMPERATURE = 256;
	protected int m_temperature;
	
	public static CFrameGetTemperature fromArray(byte[] data)
	{
		CFrameGetTemperature f = new CFrameGetTemperature();
		return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
	}

    public CFrameGetTemperature()
		: base("Get Temperature", 0x91, 4)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 25);
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 11);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 16, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}

	[Category("Response")]
	public int Temperature
	{
		get
		{
			return m_temperature;
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		int err = base.check_answer(answer);
		
		m_temperature = (err == 0) ? answer[2] : INVALID_TEMPERATURE;

		return err;
	}
};
