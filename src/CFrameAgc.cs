/*
 * Builds AGC control frames. The shared constructor prefixes the name, uses command 171 and fills
 * a three-byte payload of cmd, a zero byte and sub, and each subclass only picks those two bytes.
 * CFrameAgcFreezeInternal adds a Gain property that edits the payload in place.
 */
using System.ComponentModel;

public class CFrameAgc : CCrcFrame
{
	protected CFrameAgc(string name, byte cmd, byte sub)
		: base("[AGC] " + name, 171, 3, 0)
	{
		byte[] data = null;

		m_flag = 0x1000;

		// data
		data = new byte[3];
		data[0] = cmd;
		data[1] = 0x00;
		data[2] = sub;

		setDataBuffer(data);
	}
}

public class CFrameAgcRestore : CFrameAgc
{
	//
	// Constructor
	//
	public CFrameAgcRestore()
		: base("AGC Restore", 0x00, 0x40)
	{ }
}

public class CFrameAgcAnalogEmulation : CFrameAgc
{
	//
	// Constructor
	//
	public CFrameAgcAnalogEmulation()
		: base("AGC Analog Emulation", 0x01, 0x00)
	{ }
}

public class CFrameAgcFreezeOverall : CFrameAgc
{
	//
	// Constructor
	//
	public CFrameAgcFreezeOverall()
		: base("AGC Freeze Overall Chain", 0x02, 0x01)
	{ }
}

public class CFrameAgcAutomatic : CFrameAgc
{
	//
	// Constructor
	//
	public CFrameAgcAutomatic()
		: base("AGC Automatic", 0x03, 0x02)
	{ }
}

public class CFrameAgcFreezeInternal : CFrameAgc
{
	//
	// Constructor
	//
	public CFrameAgcFreezeInternal()
		: base("AGC Freeze Internal", 0x04, 0x00)
	{ }

	//
	// Properties
	//
	public static int GAIN_MIN = -20;
	public static int GAIN_MAX = 40;

	[Category("Properties")]
	[Description("Value from -20dB to +40dB (with a 5dB step)")]
	public int Gain {
		get {
			return m_frame.send[4] * 5 + GAIN_MIN;
		}
		set {
			if (value < GAIN_MIN) {
				value = GAIN_MIN;
			}

			if (value > GAIN_MAX) {
				value = GAIN_MAX;
			}

			// Stores the number of 5 dB steps above GAIN_MIN, rounding down. For example, Gain 7
			// gives (7+20)/5 = 5, which reads back as 5*5-20 = 5. The clamp keeps the count within
			// 0..12.
			m_frame.send[4] = (byte)((value - GAIN_MIN) / 5);
			setDataBuffer(null);
		}
	}
}
