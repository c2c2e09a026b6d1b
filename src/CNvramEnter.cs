/*
 * Builds the NVRAM area-entry requests. A shared base writes a 24-bit offset into bytes 2 to 4 of
 * the send buffer, and each subclass picks a mode byte from 0 to 5, a name and its Support
 * thresholds. Each subclass's fromArray builds an instance at offset 0 and keeps it only if probe
 * accepts the data. The burst variant extends the LZ write entry with a trailing 0xAA marker byte
 * and an extra flag bit.
 */
using System;
using System.ComponentModel;


//
//	Base class
//

class CNvramEnter  : CNvramFilter
{
	/// <summary>
	/// Protected, so instances come only through the mode-specific subclasses, each of which
	/// supplies its own mode byte.
	/// </summary>
	protected CNvramEnter(String name, Byte mode, int offset)
		: base(name, 127, mode, 5, 0)
	{
		m_flag |= 0x01;
		m_frame.init = true;
		
		this.Offset = offset;
	}

	[Category("Properties")]
	public int Offset
	{
		set
		{
			// Not clamped: the byte casts drop any bits above the 24th, so 0x01ABCDEF is stored as
			// AB CD EF and reads back as 0xABCDEF.
			m_frame.send[2] = (byte)(value >> 16);
			m_frame.send[3] = (byte)(value >> 8);
			m_frame.send[4] = (byte)(value >> 0);
		}
		get
		{
			return (m_frame.send[2] << 16) | (m_frame.send[3] << 8) | (m_frame.send[4] << 0);
		}
	}
};


//
//	Child classes
//

class CNvramEnterPersoWo : CNvramEnter
{
	/// <summary>
	/// Returns the new instance when probe accepts data and null otherwise; the other entry
	/// variants below follow the same pattern with their own mode byte.
	/// </summary>
	public static CNvramEnterPersoWo fromArray(byte[] data)
	{
		CNvramEnterPersoWo obj = new CNvramEnterPersoWo(0);

		return obj.probe(data, 2, 1) ? obj : null;
	}
	
    public CNvramEnterPersoWo(int offset)
		: base("Enter Personalisation Area (Write)", 0, offset)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 9);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}
}


class CNvramEnterPersoRo : CNvramEnter
{
	public static CNvramEnterPersoRo fromArray(byte[] data)
	{
		CNvramEnterPersoRo obj = new CNvramEnterPersoRo(0);

		return obj.probe(data, 2, 1) ? obj : null;
	}
	
    public CNvramEnterPersoRo(int offset)
		: base("Enter Personalisation Area (Read)", 1, offset)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 7);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}
}


class CNvramEnterProgWo : CNvramEnter
{
	public static CNvramEnterProgWo fromArray(byte[] data)
	{
		CNvramEnterProgWo obj = new CNvramEnterProgWo(0);

		return obj.probe(data, 2, 1) ? obj : null;
	}
	
    public CNvramEnterProgWo(int offset)
		: base("Enter Program Area (Write)", 2, offset)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 9);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}
}


class CNvramEnterProgRo : CNvramEnter
{
	public static CNvramEnterProgRo fromArray(byte[] data)
	{
		CNvramEnterProgRo obj = new CNvramEnterProgRo(0);

		return obj.probe(data, 2, 1) ? obj : null;
	}
	
    /// <summary>
    /// Only two device families list support for reading the program area; there is no ENTROPIC
    /// entry.
    /// </summary>
    public CNvramEnterProgRo(int offset)
		: base("Enter Program Area (Read)", 3, offset)
	{
        Support[OS.BROADCOM] = Program.ToUInt32(0, 15, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}
}


class CNvramEnterPersoWoRle : CNvramEnter
{
	public static CNvramEnterPersoWoRle fromArray(byte[] data)
	{
		CNvramEnterPersoWoRle obj = new CNvramEnterPersoWoRle(0);

		return obj.probe(data, 2, 1) ? obj : null;
	}
	
    public CNvramEnterPersoWoRle(int offset)
		: base("Enter Personalisation Area (Write RLE)", 4, offset)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 9);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}
}


class CNvramEnterProgWoLz : CNvramEnter
{
	public static CNvramEnterProgWoLz fromArray(byte[] data)
	{
		CNvramEnterProgWoLz obj = new CNvramEnterProgWoLz(0);

		return obj.probe(data, 2, 1) ? obj : null;
	}

	public CNvramEnterProgWoLz(int offset)
		: base("Enter Program Area (Write LZ)", 5, offset)
	{
        Support[OS.BROADCOM] = Program.ToUInt32(0, 0, 0, 20);
	}
}


class CNvramEnterProgWoLzBurst : CNvramEnterProgWoLz
{
	public static CNvramEnterProgWoLzBurst fromArray(byte[] data)
	{
		CNvramEnterProgWoLzBurst obj = new CNvramEnterProgWoLzBurst(0);

		// Besides probe succeeding, the last byte of the send buffer must be 0xAA; otherwise null
		// is returned.
		return obj.probe(data, 2, 1) ? ((obj.m_frame.send[obj.m_frame.send.Length - 1] == 0xAA) ? obj : null) : null;
	}
	
    public CNvramEnterProgWoLzBurst(int offset) : base(offset)
    {
		// The buffer must grow by one byte before the marker is written. The resize runs after the
		// base constructor, so the offset stays in bytes 2 to 4 and the marker goes last.
		Array.Resize(ref m_frame.send, m_frame.send.Length + 1);
		m_flag |= 0x10;
		m_frame.send[m_frame.send.Length - 1] = 0xAA;
	}

	/// <summary>
	/// Appends " Burst" to the inherited name so that the two LZ variants read differently as text.
	/// </summary>
	override public String ToString()
	{
        return m_name + " Burst";
	}
}
