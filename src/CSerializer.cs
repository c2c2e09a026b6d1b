/*
 * Builds a byte stream of tagged fields, each written as a type byte, a length byte and the
 * payload from CSerialize.serialize. The implicit conversion hands out the bytes accumulated so
 * far.
 */
using System;

public class CSerializer
{
	static byte FIELD_UNSIGNED_INT = 0x00;
	static byte FIELD_STRING = 0x01;
	CContainer m_data;

	public CSerializer()
	{
		m_data = new CContainer(0);
	}
	public static implicit operator Byte[](CSerializer data)
	{
		return (Byte[])data.m_data;
	}

	public void put(String data)
	{
		m_data.PushBack(FIELD_STRING);
		// The length takes one byte, so a string is cut to its first 255 characters.
		if (data.Length > 0xFF)
			data = data.Substring(0, 0xFF);
		// The length byte holds the character count after cutting, so a 300-character string is
		// written with length 255.
		m_data.PushBack((Byte)(data.Length & 0x00FF));
		m_data.PushBack(CSerialize.serialize(data));
	}
	public void put(UInt32 data)
	{
		m_data.PushBack(FIELD_UNSIGNED_INT);
		// An unsigned integer field always declares a length of 4.
		m_data.PushBack((Byte)4);
		m_data.PushBack(CSerialize.serialize(data));
	}
	public void append(Byte[] data)
	{
		m_data.PushBack(data);
	}
}
