using System;

/// <summary>
/// Builds a byte record of fields, each as a type byte, a length byte, then the serialised value.
/// </summary>
public class CSerializer
{
	static byte FIELD_UNSIGNED_INT = 0x00;
	static byte FIELD_STRING = 0x01;
	CContainer mData;

	public CSerializer()
	{
		mData = new CContainer(0);
	}
	public static implicit operator Byte[](CSerializer data)
	{
		Byte[] temp;
		temp = (Byte[])data.mData;
		return temp;
	}

	public void put(String data)
	{
		mData.PushBack(FIELD_STRING);
		// The length takes one byte, so a string is cut to its first 255 characters.
		if (data.Length > 0xFF)
			data = data.Substring(0, 0xFF);
		mData.PushBack((Byte)(data.Length & 0x00FF));
		mData.PushBack(CSerialize.serialize(data));
	}
	public void put(UInt32 data)
	{
		mData.PushBack(FIELD_UNSIGNED_INT);
		mData.PushBack((Byte)4);
		mData.PushBack(CSerialize.serialize(data));
	}
	public void append(Byte[] data)
	{
		mData.PushBack(data);
	}
}
