/*
 * Builds the burn-in run command 182 as a bit-packed payload. send[2] is fixed to 0x5a. send[3]
 * carries Run, Delay and Halt in bits 0–2, the pattern in bits 3–4 and the reboot tolerance in
 * bits 5–7. send[4..5] hold a big-endian duration. Every setter edits these bytes in place and
 * then calls setDataBuffer(null).
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

public class CNvramBurnInRun : CCrcFrame
{
	/// <summary>
	/// The values are already positioned in bits 3–4 of send[3], so the Pattern setter ORs them in
	/// without shifting.
	/// </summary>
	public enum PATTERN : byte
	{
		COUNTINUOUSLY	= 0x00,
		SEQUENCE		= 0x08,
		INVALID_1		= 0x10,
		INVALID_2		= 0x18,
	};

    //
    // Constructor
    //
    public CNvramBurnInRun()
        : base("Burn In Run", 182, 4, 1)
    {
        Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x10);

        m_flag = 0x10000;
        m_frame.send[2] = 0x5a;
    }

    //
    // Properties
    //
	public static int TEMPERATURE_MIN = -128;
	public static int TEMPERATURE_MAX = 127;

	public static int ERROR_MIN = 0;
	public static int ERROR_MAX = 7;

	public static int DURATION_MIN = 1;
	public static int DURATION_MAX = 2000;

    [Category("Properties")]
    [Description("Start/Stop Burn In Mode")]
	public bool Run {
		get {
			return (m_frame.send[3] & 0x01) != 0;

		}
		set {
			if (value == true) {
				m_frame.send[3] |= 0x01;
			}
			else {
				// Clears only bit 0, leaving the other fields packed in send[3] untouched.
				m_frame.send[3] = (byte)(m_frame.send[3] & ~0x01);
			}

			setDataBuffer(null);
		}
	}

    [Category("Properties")]
    [Description("Start Burn In on next boot")]
	public bool Delay {
		get {
			return (m_frame.send[3] & 0x02) != 0;

		}
		set {
			if (value == true) {
				m_frame.send[3] |= 0x02;
			}
			else {
				m_frame.send[3] = (byte)(m_frame.send[3] & ~0x02);
			}

			setDataBuffer(null);
		}
	}

    [Category("Properties")]
    [Description("The device will not be operational on Burn In failure")]
	public bool Halt {
		get {
			return (m_frame.send[3] & 0x04) != 0;

		}
		set {
			if (value == true) {
				m_frame.send[3] |= 0x04;
			}
			else {
				m_frame.send[3] = (byte)(m_frame.send[3] & ~0x04);
			}

			setDataBuffer(null);
		}
	}

    [Category("Properties")]
    [Description("Set the Burn In pattern")]
	public PATTERN Pattern {
		get {
			PATTERN p;

			// Only the two pattern bits are examined, so 0x18 falls to the default case.
			switch (m_frame.send[3] & 0x18) {
				case 0x00: p = PATTERN.COUNTINUOUSLY; break;
				case 0x08: p = PATTERN.SEQUENCE; break;
				case 0x10: p = PATTERN.INVALID_1; break;
				default: p = PATTERN.INVALID_2; break;
			}

			return p;
		}
		set {
			m_frame.send[3] = (byte)((m_frame.send[3] & ~0x18) | (byte)value);

			setDataBuffer(null);
		}
	}

    [Category("Properties")]
    [Description("Set the tolerated number of reboot (Value stored on 3 bits)")]
	public int Error {
		get {
			return m_frame.send[3] >> 5;

		}
		set {
			if (value < ERROR_MIN) {
				value = ERROR_MIN;
			}

			if (value > ERROR_MAX) {
				value = ERROR_MAX;
			}

			// Clears bits 5–7 and writes the clamped value there. For example, Error 5 gives 5 <<
			// 5 = 0xA0.
			m_frame.send[3] = (byte)((m_frame.send[3] & ~0xE0) | (value << 5));

			setDataBuffer(null);
		}
	}

    [Category("Properties")]
    [Description("Duration in Minutes (Value stored on 16 bits)")]
	public int Duration {
		get {
			return (m_frame.send[4] << 8 | m_frame.send[5]);

		}
		set {
			if (value < DURATION_MIN) {
				value = DURATION_MIN;
			}

			// The upper bound is DURATION_MAX + 44, so values are clamped to 1..2044 minutes. For
			// example, 2100 is stored as 0x07FC.
			if (value > DURATION_MAX + 44) {
				value = DURATION_MAX + 44;
			}

			m_frame.send[4] = (byte)(value >> 8);
			m_frame.send[5] = (byte)value;

			setDataBuffer(null);
		}
	}
}
