/*
 * Reads burn-in status with command 183. check_answer first resets every field. On a successful
 * base check it decodes a status byte into three flags and two big-endian 16-bit counters, which
 * the read-only properties expose.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

public class CNvramBurnInStatus : CCrcFrame
{
	//
	// Constructor
	//
	public CNvramBurnInStatus()
		: base("Burn In Status", 183, 8)
	{
		Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x10);

		m_flag = 0x10000;
	}

	//
	// Properties
	//
	[Category("Response")]
	public bool Set {
		get {
			return m_set;
		}
	}

	[Category("Response")]
	public bool Completed {
		get {
			return m_completed;
		}
	}

	[Category("Response")]
	public bool Failed {
		get {
			return m_failed;
		}
	}

	[Category("Response")]
	public int Reboot {
		get {
			return m_reboot;
		}
	}

	[Category("Response")]
	public int Time {
		get {
			return m_time;
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		int ret;

		// Resets the fields before checking, so a failed reply shows all flags false and zero
		// counts rather than old values.
		setStatus(0);
		m_reboot = 0;
		m_time = 0;

		ret = base.check_answer(answer);
		if (ret == 0) {
			setStatus(answer[2]);
			m_reboot = answer[3] << 8 | answer[4];
			m_time = answer[5] << 8 | answer[6];
		}

		return ret;
	}

	// protected
	protected void setStatus(byte status)
	{
		// Bit 0 is Set, bit 1 is Completed and bit 2 is Failed. For example, status 0x06 gives
		// Completed and Failed.
		m_set = (status & 0x01) != 0;
		m_completed = (status & 0x02) != 0;
		m_failed = (status & 0x04) != 0;
	}

	// protected
	protected bool		m_set;
	protected bool		m_completed;
	protected bool		m_failed;

	protected int		m_reboot;
	protected int		m_time;
}
