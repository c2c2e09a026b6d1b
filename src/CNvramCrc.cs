/*
 * Asks for a flash CRC with command 168. Sector selects the area in send[2]. check_answer stores a
 * 16-bit big-endian value from the reply, which Hex shows in hexadecimal.
 */
using System.ComponentModel;

internal class CNvramCrc : CCrcFrame
{
	//
	// Constructor
	//
	public CNvramCrc()
		: base("Get Flash CRC", 168, 5)
	{
		m_flag = 0x10000;
		Sector = 0;
	}

	//
	// Properties
	//
	public static int SECTOR_MIN = 0;
	public static int SECTOR_MAX = 127;

	public static int WHOLE_FLASH = 0xff;

	[Category("Properties")]
	public int Sector {
		get {
			return m_frame.send[2];
		}
		set {
			// 0xff bypasses the clamp, so the whole-flash selector is kept. Any other value is
			// forced into 0..127; for example, 200 becomes 127.
			if (value != CNvramCrc.WHOLE_FLASH) {
				if (value < SECTOR_MIN) {
					value = SECTOR_MIN;
				}

				if (value > SECTOR_MAX) {
					value = SECTOR_MAX;
				}
			}

			m_frame.send[2] = (byte)value;
			setDataBuffer(null);
		}
	}

	[Browsable(false)]
	public ushort CRC {
		get {
			return m_crc;
		}
	}

	[Category("Response")]
	[DisplayName("CRC")]
	public string Hex {
		get {
			// Formatted without padding, so 0x00AB shows as AB.
			return m_crc.ToString("X");
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		int error;

		int ret = base.check_answer(answer);
		if (ret != 0) {
			error = 0;
		}
		else {
			error = (int)((answer[2] << 8) | answer[3]);
		}
		m_crc = (ushort)error;
		return ret;
	}

	// protected
	protected ushort m_crc;
}
