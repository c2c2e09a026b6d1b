/*
 * Command-181 frame whose three-byte payload holds a 16-bit big-endian frequency and a
 * polarization byte. Each setter rebuilds all three bytes from the current send buffer, so
 * changing one field keeps the other.
 */
using System.ComponentModel;

public class CFrameTuneAllUB : CCrcFrame
{
	//
	// Constructor
	//
	public CFrameTuneAllUB()
		: base("Tune All User Bands", 181, 3, 1)
	{
		Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x0b);
		Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x10, 0x00, 0x00);
		Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);

		Frequency = 0;
		Polarization = POLARIZATION.VERTICAL;
	}

	//
	// Properties
	//
	[Category("Properties")]
	[Description("Value stored on 16 bits")]
	public int Frequency {
		get {
			return (m_frame.send[2] << 8 | m_frame.send[3]);
		}
		set{
			byte[] data = null;
	
			if (value > 0xffff) {
				value = 0xffff;
			}

			data = new byte[3];

			// Big-endian split: 1234 (0x04D2) becomes 0x04 then 0xD2, and the third byte copies
			// the current polarization from send[4].
			data[0] = (byte)(value >> 8);
			data[1] = (byte)value;
			data[2] = m_frame.send[4];

			setDataBuffer(data);
		}
	}

	[Category("Properties")]
	public POLARIZATION Polarization {
		get {
			return ((m_frame.send[4] & 1) != 0) ? POLARIZATION.HORIZONTAL : POLARIZATION.VERTICAL;
		}
		set {
			byte[] data = new byte[3];

			data[0] = m_frame.send[2];
			data[1] = m_frame.send[3];
			// Vertical is written as 0x02, not 0. The getter tests only bit 0, so it still reads
			// back as VERTICAL.
			data[2] =(value == POLARIZATION.HORIZONTAL) ? (byte)1 : (byte)0x02;

			setDataBuffer(data);
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		return check_ack(answer);
	}
}
