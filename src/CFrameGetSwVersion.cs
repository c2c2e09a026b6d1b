/*
 * Queries the software version with command 176 and keeps four reply bytes. Version packs them
 * into one integer with Program.ToUInt32, the same packing the Support entries use, and Dec
 * formats them as dotted text. fromArray instead probes raw bytes against a fresh frame and
 * returns it only on a match.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

public class CFrameGetSwVersion : CCrcFrame
{
	//
	// Constructor from data
	//
	public static CFrameGetSwVersion fromArray(byte[] data)
	{
		CFrameGetSwVersion f = new CFrameGetSwVersion();

		return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
	}

	//
	// Constructor
	//
	public CFrameGetSwVersion(): base("Get Software Version", 176, 7)
	{
		Support[OS.SELLADOR] = Program.ToUInt32(0x02, 0x01, 0x01, 0x0c);
		Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x08);
		Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x0c, 0x00, 0x00);
		Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);
	}

	//
	// Properties
	//
	[Browsable(false)]
	public UInt32 Version {
		get {
			UInt32 v;

			// Reports 0 when no reply has been accepted yet or the last one failed.
			if (m_version == null) {
				v = 0;
			}
			else {
				v = Program.ToUInt32(m_version[0], m_version[1], m_version[2], m_version[3]);
			}
			return v;
		}
	}

	[Category("Response")]
	[DisplayName("Version")]
	public string Dec {
		get {
			return CStringConverter.firmware(m_version, '.');
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		byte[] version = null;

		int ret = base.check_answer(answer);

		// Cleared before the result is tested, so a failed reply leaves Version at 0.
		m_version = null;

		if (ret == 0) {
			version = new byte[4];

			version[0] = answer[2];
			version[1] = answer[3];
			version[2] = answer[4];
			version[3] = answer[5];

			m_version = version;
		}
		return ret;
	}

	// protected
	protected byte[] m_version;
}
