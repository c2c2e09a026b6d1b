using System.ComponentModel;

// Command 0xA3 like CLornerexResetDB; payload: what to reset (0x81..0x85, never a Reset Default DB
// byte) and the argument.
public class CLornerexReset : CCrcFrame
{
	protected CLornerexReset(string name, byte what, int value)
		: base(name, 0xA3, 2, 1)
	{
		Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 10);
		Support[OS.BROADCOM] = Program.ToUInt32(0, 15, 0, 0);
		Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
		m_flag = (uint)CFilter.FLAG.LORNEREX;
		// This must be written before Value, because the Value setter rebuilds the payload from
		// send[2] and the new argument.
		m_frame.send[2] = what;
		Value = value;
	}

	[Category("Properties")]
	public int Value
	{
		get { return m_frame.send[3]; }
		// The argument is cut to one byte, so 256 is sent as 0.
		set { setDataBuffer(new byte[] { m_frame.send[2], (byte)value }); }
	}

	override protected int check_answer(byte[] answer)
	{
		// Only an acknowledgement is expected in answer; no payload is checked.
		return check_ack(answer);
	}
}

public class CLornerexResetPower : CLornerexReset
{
	public CLornerexResetPower(int value) : base("Reset Power", 0x81, value) { }
}

public class CLornerexResetChannel : CLornerexReset
{
	public CLornerexResetChannel(int value) : base("Reset Channel", 0x82, value) { }
}

public class CLornerexResetFreq : CLornerexReset
{
	public CLornerexResetFreq(int value) : base("Reset Frequency", 0x83, value) { }
}

public class CLornerexResetClk : CLornerexReset
{
	public CLornerexResetClk(int value) : base("Reset Clock", 0x84, value) { }
}

public class CLornerexResetLocalOsc : CLornerexReset
{
	public CLornerexResetLocalOsc(int value) : base("Reset Local Oscillator", 0x85, value) { }
}
