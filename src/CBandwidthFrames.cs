/*
 * Five frame classes extend their "II" base frames in the same way. Each constructor grows the
 * inherited send buffer by one byte, sets its first byte to 0x80 and sets m_flag to 0x0800. Each
 * exposes a Bandwidth property stored at byte index 4 of that buffer. All five share the same
 * ToString label and differ only in their base type.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Switch ON CrossWell center frequencies.
/// </summary>
class CFrameSwitchOnCwCenterBandwidth : CFrameSwitchOnCwCenterII
{
	public CFrameSwitchOnCwCenterBandwidth(int ub)
		: base(ub)
	{
		// Array.Resize copies the existing bytes into a longer array, leaves the new last byte
		// zero and stores that array back into m_frame.send, so any reference to the old array no
		// longer sees later changes.
		System.Array.Resize<Byte>(ref m_frame.send, m_frame.send.Length + 1);
		m_frame.send[0] = 0x80;
		m_flag = 0x0800;
	}
	[Category("Properties")]
	public int Bandwidth
	{
		get
		{
			return m_frame.send[4];
		}
		set
		{
			// The cast keeps only the low 8 bits, so 260 is stored as 4 and read back as 4, and -1
			// reads back as 255.
			m_frame.send[4] = (byte)value;
		}
	}
	public override string ToString()
	{
		// UB comes from the base type; for name "X" and UB 2 this gives "[SKY] X (UB2)".
		return "[SKY] " + m_name + " (UB" + UB + ")";
	}
}
/// <summary>
/// Switch ON 20MHz CrossWell center frequencies.
/// </summary>
class CFrameSwitchOnCwCenter20MHZBandwidth : CFrameSwitchOnCwCenter20MHZII
{
	public CFrameSwitchOnCwCenter20MHZBandwidth(int ub)
		: base(ub)
	{
		// This is the same one-byte extension and header setup as the other bandwidth frames,
		// applied to the 20MHz base frame.
		System.Array.Resize<Byte>(ref m_frame.send, m_frame.send.Length + 1);
		m_frame.send[0] = 0x80;
		m_flag = 0x0800;
	}
	[Category("Properties")]
	public int Bandwidth
	{
		get
		{
			return m_frame.send[4];
		}
		set
		{
			m_frame.send[4] = (byte)value;
		}
	}
	public override string ToString()
	{
		return "[SKY] " + m_name + " (UB" + UB + ")";
	}
}
/// <summary>
/// Switch ON all center frequencies.
/// </summary>
class CFrameSwitchAllOnBandwidth : CFrameSwitchAllOnII
{
	public CFrameSwitchAllOnBandwidth(int ub)
		: base(ub)
	{
		System.Array.Resize<Byte>(ref m_frame.send, m_frame.send.Length + 1);
		m_frame.send[0] = 0x80;
		m_flag = 0x0800;
	}
	[Category("Properties")]
	public int Bandwidth
	{
		get
		{
			return m_frame.send[4];
		}
		set
		{
			m_frame.send[4] = (byte)value;
		}
	}
	public override string ToString()
	{
		return "[SKY] " + m_name + " (UB" + UB + ")";
	}
}
/// <summary>
/// Channel Change frame.
/// </summary>
class CFrameChannelChangeBandwidth : CFrameChannelChangeII
{
	public CFrameChannelChangeBandwidth(int ub)
		: base(ub)
	{
		System.Array.Resize<Byte>(ref m_frame.send, m_frame.send.Length + 1);
		m_frame.send[0] = 0x80;
		m_flag = 0x0800;
	}
	[Category("Properties")]
	public int Bandwidth
	{
		get
		{
			return m_frame.send[4];
		}
		set
		{
			m_frame.send[4] = (byte)value;
		}
	}
	public override string ToString()
	{
		return "[SKY] " + m_name + " (UB" + UB + ")";
	}
}
/// <summary>
/// Power saving off frame.
/// </summary>
class CFramePowerOffBandwidth : CFramePowerOffII
{
	public CFramePowerOffBandwidth(int ub)
		: base(ub)
	{
		System.Array.Resize<Byte>(ref m_frame.send, m_frame.send.Length + 1);
		m_frame.send[0] = 0x80;
		m_flag = 0x0800;
	}
	[Category("Properties")]
	public int Bandwidth
	{
		get
		{
			return m_frame.send[4];
		}
		set
		{
			m_frame.send[4] = (byte)value;
		}
	}
	public override string ToString()
	{
		return "[SKY] " + m_name + " (UB" + UB + ")";
	}
}
