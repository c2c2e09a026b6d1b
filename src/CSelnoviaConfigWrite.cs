/*
 * Builds one command-165 write frame from up to 31 bytes of data starting at offset. Any remaining
 * slots are zero-filled, and receive is set to 1 when padding occurs. The indexer and Length read
 * the payload after the first send byte.
 */
using System.Runtime.CompilerServices;

internal class CSelnoviaConfigWrite : CSelladorFilter
{
	//
	// Constructor
	//
	public CSelnoviaConfigWrite(byte[] data, int offset)
		: base("Config Write", 165, 32, 0)
	{
		m_flag |= 0x04;

		int i;
		int n = data.Length - offset;

		if (n + 1 > 32) {
			n = 31;
		}

		// fill in data
		for (i = 0; i < m_frame.send.Length-1; ++i) {
			if (i < n) {
				m_frame.send[i+1] = data[offset+i];
			}
			else {
				m_frame.send[i+1] = 0;
				m_frame.receive = 1;
			}
		}
	}

	//
	// Properties
	//
	[IndexerName("Data")]
	public byte this[int index] {
		get {
			return m_frame.send[index + 1];
		}
	}

	public ushort Length {
		get {
			return (ushort)(m_frame.send.Length - 1);
		}
	}
}
