//
//	Base class
//

partial class CNvramWrite : CNvramFilter
{
	public static CNvramWrite fromArray(byte[] data)
	{
		CNvramWrite obj = null;

		obj = new CNvramWrite(data, 2, data.Length);
		return obj.probe(data, 2, 1) ? obj : null;
	}

	public int Length
	{
		get
		{
			// Counts the send bytes after the first two; Data copies exactly those, so a 10-byte
			// send buffer gives 8 bytes of Data, starting at send[2].
			return m_frame.send.Length - 2;
		}
	}

	public byte[] Data
	{
		get
		{
			byte[] d = null;
			int    i = 0;

			d = new byte[this.Length];

			for (i = 0; i < this.Length; i++)
			{
				d[i] = (byte)(d[i] + m_frame.send[i + 2]);
			}
			
			return d;
		}
	}
};
