/// <summary>
/// Builds command frames laid out as command byte, total frame length, payload and a final checksum
/// byte equal to the sum modulo 256 of every earlier byte, and validates replies with the same
/// rule. Subclasses fill the payload through setDataBuffer and unpack replies with getDataBuffer.
/// For {0x10,0x05,0x01,0x02,0x18}, 0x10+0x05+0x01+0x02 = 0x18, so check returns true.
/// </summary>
public class CCrcFrame : CFilter
{
	/// <summary>
	/// sendMax counts payload bytes only; three more are added for the command, length and checksum
	/// bytes.
	/// </summary>
	protected CCrcFrame(string name, byte cmd, int sendMax, int rcvMax)
		: base(name, sendMax + 3, rcvMax) {
		m_flag |= (uint)CFilter.FLAG.CRC;
		m_frame.send[0] = cmd;
		m_frame.send[1] = (byte)m_frame.send.Length;
		m_frame.send[m_frame.send.Length - 1] =
			checksum(m_frame.send, m_frame.send.Length);
	}

	protected CCrcFrame(string name, byte cmd, int rcvMax)
		: base(name, 4, rcvMax) {
		m_flag |= (uint)CFilter.FLAG.CRC;
		m_frame.send[0] = cmd;
		m_frame.send[1] = (byte)m_frame.send.Length;
		m_frame.send[2] = (byte)0x5a;
		m_frame.send[3] = checksum(m_frame.send, m_frame.send.Length);
	}

	protected int check_ack(byte[] answer) {
		if (null == answer ||
		   (answer.Length != m_frame.receive) ||
		   (answer[0] != 0xae))
			return -1;
		return 0;
	}

	protected byte[] getDataBuffer(byte[] answer) {
		// Needs at least three bytes; a 6-byte answer gives the 3 payload bytes at indices 2 to 4.
		byte[] data = new byte[answer.Length - 3];
		for (int idx = 0; idx < data.Length; idx++) {
			data[idx] = answer[idx + 2];
		}
		return data;
	}

	protected void setDataBuffer(byte[] data) {
		int len = m_frame.send.Length;
		if (null != data && (data.Length + 3) == len) {
			for (int idx = 0; idx < data.Length; idx++) {
				m_frame.send[idx + 2] = data[idx];
			}
		}
		// The checksum is recomputed even when data is null or the wrong size and nothing was
		// copied.
		m_frame.send[len - 1] = checksum(m_frame.send, len);
	}

	override protected int check_answer(byte[] answer) {
		if (null == answer)
			return -1;
		if (answer.Length <= 3)
			return -1;

		return (CCrcFrame.check(answer) != false) ? 0 : -1;
	}

	public static bool check(byte[] data) {
		if (null == data)
			return false;
		if (data.Length < 2)
			return false;
		return data[data.Length - 1] == checksum(data, data.Length);
	}

	public static byte checksum(byte[] data, int count) {
		byte crc = 0;

		if (count <= data.Length || count > 0) {
			for (int idx = 0; idx < (count - 1); idx++) {
				crc += data[idx];
			}
		}
		return crc;
	}

	public override string ToString() 
	{ 
		if ((m_flag & CFilter.FLAG.LORNEREX) != 0) { 
			return "[Proprietary] " + m_name;
		} else if ((m_flag & CFilter.FLAG.SELLADOR) != 0) { 
			return "[Sellador] " + m_name;
		} else { 
			return m_name; 
		}
	}
}
