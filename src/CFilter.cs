/*
 * Base for device command frames: each filter owns one CPic.Frame holding a send buffer and an
 * expected receive length, converts implicitly to that frame through build, and validates replies
 * in check_answer, which onAnswer runs before raising Answer. FLAG and PROBE are bit masks
 * combined with OR. Feature decides from firmware versions whether an OS supports a filter, using
 * the per-OS minimum in Support. probe matches raw captured bytes against a filter and loads them
 * into its send buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

public class CFilter
{
	public class FLAG
	{
		public static int OPEN         = 0x00000001;
		public static int READ         = 0x00000002;
		public static int WRITE        = 0x00000004;
		public static int CLOSE        = 0x00000008;
		public static int BURST        = 0x00000010;
		public static int DLNB         = 0x00000020;
		public static int UNICABLE_I   = 0x00000100;
		public static int UNICABLE_II  = 0x00000200;
		public static int CRC          = 0x00000400;
		public static int SKY          = 0x00000800;
		public static int AGC          = 0x00001000;
		public static int LORNEREX      = 0x00010000;
		public static int SELLADOR    = 0x00020000; 
	}

	public class PROBE
	{
		public static int NONE         = 0x00000000;
		public static int LENGTH       = 0x00000001;
		public static int CRC          = 0x00000002;
		public static int DLNB         = 0x00000004;
		public static int RESIZE       = 0x00000008;
	}

	public static bool Feature(OS os, byte[] firmware, uint version) {
		/* default version */
		uint tmp = 0;

		/* entropic is supported starting at 0.0.0.7 */
		if (firmware == null || firmware.Length != 4) {
			// Without a 4-byte firmware value a per-OS default version is used; other OS values
			// keep 0 and pass only when version is 0.
			if (os == OS.ENTROPIC) {
				tmp = Program.ToUInt32(0x00, 0x00, 0x00, 0x07); 
			/* broadcom is supported starting at 0.10 */
			} else if (os == OS.BROADCOM) {
				tmp = Program.ToUInt32(0x00, 0x0A, 0x00, 0x00);
			}
		} else {
			tmp = Program.ToUInt32(firmware);
		}

		/* return true or false value */
		return tmp >= version;
	}

	public static bool Feature(OS os, byte[] firmware, CFilter filter) {
		// An OS missing from Support is unsupported; the protected constructor enters all four OS
		// values with minimum 0, which any firmware meets.
		if (filter == null || filter.Support.ContainsKey(os) == false)
			return false;
		return Feature(os, firmware, filter.Support[os]);
	}

	public delegate void AnswerEventHandler(object sender, byte[] answer);
	/// <summary>
	/// Lets a filter be passed wherever a CPic.Frame is expected, as in pic.send_frame(filter); the
	/// result is the filter's own frame object.
	/// </summary>
	public static implicit operator CPic.Frame(CFilter filter) { return filter.build(); }
	public event AnswerEventHandler Answer;

	protected CPic.Frame m_frame;
	protected string m_name;

	protected uint m_flag;
	public CFilter() {
		m_frame = null;
		m_name = null;
		m_flag = 0x00000000;
	}

	protected CFilter(string name, int sendMax, int rcvMax) {
		m_frame = new CPic.Frame(sendMax, rcvMax);
		m_name = name;
		m_flag = 0x0000000;

		/* supported OS table */
		Support = new Dictionary<OS,uint> ();
		Support.Add(OS.ENTROPIC, 0);
		Support.Add(OS.BROADCOM, 0);
		Support.Add(OS.SELLADOR, 0);
		Support.Add(OS.UNKNOWN, 0);
	}

	protected Dictionary<OS, uint> Support { get; set; }

	public override string ToString() 
	{ 
		return m_name; 
	}

	[Browsable(false)]
	public uint Flag {
		get { return m_flag; }
	}

	[Browsable(false)]
	public CFilter Next { get; set; }

	protected virtual CPic.Frame build() {
		if (m_frame.send.Length < 1) {
			return null;
		}
		m_frame.name = ToString();
		return m_frame;
	}

	/// <summary>
	/// Answer subscribers get every reply, including ones check_answer rejects; the return value is
	/// 0 when accepted and -1 otherwise.
	/// </summary>
	public int onAnswer(byte[] answer) {
		int rc = check_answer(answer);
		AnswerEventHandler handler = Answer;
		if (handler != null)
			handler(this, answer);
		return rc;
	}

	protected virtual int check_answer(byte[] answer) {
		if (null == answer)
			return -1;

		if (answer.Length != m_frame.receive)
			return -1;
		return 0;
	}

	[Browsable(false)]
	public string SendBuffer {
		get {
			return CStringConverter.ToHex(m_frame.send);
		}
	}

	/// <summary>
	/// Rejects data longer than the send buffer or shorter than match, then copies it in while
	/// requiring the first match bytes to equal the current ones. With send length 8, 6 data bytes,
	/// match 2 and RESIZE, the buffer shrinks to 6 bytes before the prefix is compared.
	/// </summary>
	public bool probe(byte[] data, int match, uint flag) {
		int size = data.Length;
		int limit = m_frame.send.Length;
		if (match != 0 && size < match)
			return false;
		if (size > limit)
			return false;
		if ((flag & PROBE.LENGTH) != 0 && (size != limit))
			return false;
		if ((flag & PROBE.CRC) != 0 && false == CCrcFrame.check(data))
			return false;
		if ((flag & PROBE.DLNB) != 0 && false == CDlnbFrame.check(data))
			return false;
		if (limit < size || (flag & PROBE.RESIZE) != 0)
			Array.Resize<byte>(ref m_frame.send, size);
		for (int i = 0; i < size; i++) {
			if ((i < match) && 
				data[i] != m_frame.send[i])
				return false;
			m_frame.send[i] = data[i];
		}
		return true;
	}

	protected bool compare(byte[] data, int size) {
		if (data == null || m_frame.send.Length < size)
			return false;

		for (int i = 0; i < size; i++) {
			if (data[i] != m_frame.send[i])
				return false;
		}
		return true;
	}

	protected bool compare(byte[] data) {
		return compare(data, m_frame.send.Length);
	}

	[Browsable(false)]
	public uint Sleep {
		get { return m_frame.sleep; }
	}

}
