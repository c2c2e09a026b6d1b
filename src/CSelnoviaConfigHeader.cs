internal class CSelnoviaConfigHeader : CSelladorFilter
{
	//
	// Constructor
	//
	public CSelnoviaConfigHeader(byte[] data)
		: base("Config Header", 164, 7, 0)
	{
		m_flag |= 0x01;
		m_frame.init = true;

		// checksum
		int i = 0;
		// Checksum is a 16-bit sum of every payload byte; ushort addition wraps silently, so only
		// the low 16 bits are kept.
		int n = data.Length;
		ushort tmp = 0;
		for (; i < n; ++i) {
			tmp += data[i];
		}

		// init header
		m_frame.send[1] = 32;
		// Byte 2 holds the number of 31-byte frames the payload takes, minus one, as Frames counts
		// them; for 40 or 62 bytes this gives 1.
		m_frame.send[2] = (byte)((n + 30) / 31 - 1);
		// Bytes 3 and 4 hold the payload length big-endian, so lengths above 65535 lose their high
		// bits.
		m_frame.send[3] = (byte)(n >> 8);
		m_frame.send[4] = (byte)n;
		m_frame.send[5] = (byte)(tmp >> 8);
		m_frame.send[6] = (byte)tmp ;
	}

	//
	// Properties
	//
	public int Frames {
		get {
			// Ceiling of Length over the per-frame payload (send[1] - 1 = 31); 62 bytes gives (62
			// + 30) / 31 = 2 frames.
			return (Length + m_frame.send[1] - 2) / (m_frame.send[1] - 1);
		}
	}

	public ushort Length {
		get {
			return (ushort)(m_frame.send[3] << 8 | m_frame.send[4]);
		}
	}

	public ushort Checksum {
		get {
			return (ushort)(m_frame.send[5] << 8 | m_frame.send[6]);
		}
	}
}
