/*
 * Requests the power of one channel, chosen by UB, and turns the two-byte reply into a signed dBm
 * reading kept in tenths.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//

public class CFrameGetChannelPower : CCrcFrame
{
	protected double m_power; // dBm

	public static CFrameGetChannelPower fromArray(byte[] data)
	{
		CFrameGetChannelPower f = new CFrameGetChannelPower();
		// Any UB byte matches; the length and checksum must hold.
		return f.probe(data, 2, 3) ? f : null;
	}

    public CFrameGetChannelPower()
		: base("Get Channel Power", 0x93, 1, 5)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 25);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 16, 0, 0);
		UB = 1;
	}

	[Category("Properties")]
    [Description("Typical value in the range: [1-32]")]
	public int UB
	{
		set
		{
			byte[] tmp = null;
			// Values outside 1..32 are clamped, so 0 sends 1 and 40 sends 32; the getter reads the
			// stored byte back from send[2].
			if(value < 1)
			{
				value = 1;
			}
			else if(value > 32)
			{
				value = 32;
			}
			tmp = new byte[1];
			tmp[0] = (byte)value;
			setDataBuffer(tmp);
		}

		get
		{
			return m_frame.send[2];
		}
	}

	[Category("Response")]
	[Description("Value in dBm")]
	public double Power
	{
		get
		{
			return m_power;
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		int err = base.check_answer(answer);
		
		// The short cast makes the big-endian pair signed: bytes FF 9C give -100, which becomes
		// -10.0 dBm; a failed check gives 0.
		m_power = (err == 0) ? ((short)((answer[2] << 8) + answer[3]) / 10.0) : 0;
		
		return err;
	}
};
