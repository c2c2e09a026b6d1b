/*
 * Builds the 0xA0 configuration-version request and parses its reply. check_answer copies four
 * version bytes out of a reply that the base check accepts, and Version and Dec both read that
 * stored copy, one as a packed integer and one as dotted text.
 */
using System.Windows.Forms;
using System;
using System.Xml.Serialization;
using System.ComponentModel;


//
//	Base class
//

public class CFrameGetCfgVersion : CCrcFrame
{
	protected byte[] m_version;

	public static CFrameGetCfgVersion fromArray(byte[] data)
	{
		CFrameGetCfgVersion f = new CFrameGetCfgVersion();
		return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
	}

	public CFrameGetCfgVersion()
		: base("Get Config Version", 0xA0, 7)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 12);
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 8);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 12, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
	}

	[Browsable(false)]
	public UInt32 Version
	{
		get
		{
			if (m_version == null)
			{
				return 0;
			}
			else
			{
				return Program.ToUInt32(m_version[0], m_version[1], m_version[2], m_version[3]);
			}
		}
	}

	[DisplayName("Version")]
	[Category("Response")]
	public String Dec
	{
		get 
		{
			return CStringConverter.firmware(m_version, '.');
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		byte[] tmp = null;
		
		int err = base.check_answer(answer);

		// Cleared before the check so that a rejected reply leaves Version at 0 and no stale bytes
		// from an earlier answer.
		m_version = null;

		if (err == 0)
		{
			tmp    = new byte[4];
			tmp[0] = answer[2];
			tmp[1] = answer[3];
			tmp[2] = answer[4];
			tmp[3] = answer[5];

			m_version = tmp;
		}
		
		return err;
	}
};
