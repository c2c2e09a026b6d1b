//
//	Base class
//

class CNvramWriteBurst : CNvramFilter
{
	public static CNvramWriteBurst fromArray(byte[] data)
	{
		CNvramWriteBurst obj = new CNvramWriteBurst();
		
		// Only inputs of 16 or 32 bytes are probed; any other length returns null without calling
		// probe.
		return (data.Length == 32 || data.Length == 16) ? (obj.probe(data, 0, 8) ? obj : null) : null;
	}

	protected CNvramWriteBurst()
		: base("Write Burst", 0, 0, 32, 0)
	{
	}
};
