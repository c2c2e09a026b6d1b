/*
 * Requests the friendly name with command 191 and keeps the reply's payload bytes, which Ascii
 * converts to text for display.
 */
using System.ComponentModel;

public class CFrameFriendlyName : CCrcFrame
{
	//
	// Constructor
	//
	public CFrameFriendlyName()
		: base("Get Friendly Name", 191, 15)
	{
		Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x0b);
		Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x10, 0x00, 0x00);
		Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);

		m_flag = 0x10000;
	}

	//
	// Properties
	//
	[Category("Response")]
	[DisplayName("Name")]
	public string Ascii {
		get {
			return CStringConverter.ToAscii(m_name);
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		byte[] data = null;

		int ret = base.check_answer(answer);
		if (ret == 0) {
			data = getDataBuffer(answer);
		}
		// data stays null when the base check fails, so a rejected reply clears any name kept from
		// an earlier one.
		m_name = data;
		return ret;
	}

	// protected
	protected byte[] m_name;
}
