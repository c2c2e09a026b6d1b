/*
 * Packs the CRC32, version, name and file fields into bytes in that fixed order.
 */
using System;

class Update
{
	public UInt32 CRC32;
	public UInt32 Version;
	public String Name;
	public String File;

public Byte[] serialize()
{
CSerializer data = new CSerializer();
data.put(CRC32);
data.put(Version);
data.put(Name);
data.put(File);
return (Byte[])data;

}
}
