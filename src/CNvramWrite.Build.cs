using System;

partial class CNvramWrite
{
	/// <summary>
	/// Carries at most count bytes of data from offset, fewer when less is left; the frame is two
	/// header bytes (command, sub-command 16) and that payload.
	/// </summary>
	public CNvramWrite(byte[] data, int offset, int count)
		: base("Write", 127, 16, 2 + Math.Min(count, data.Length - offset), 0)
	{
		Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 9);
		Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
		Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);

		m_flag |= 0x04;
		Array.Copy(data, offset, m_frame.send, 2, m_frame.send.Length - 2);
	}
};
