/*
 * Growable CDevice array that starts with size empty slots, so appends land after them: new
 * DeviceVector(2) followed by PushBack(d) returns 2. Both PushBack overloads return the index of
 * the first added device. Find matches by reference.
 */
using System;

public class DeviceVector
{
CDevice[] m_data;

public DeviceVector(Int32 size)
{
m_data = new CDevice[size];
}

public Int32 Length
{
get
{
return m_data.Length;
}
}

public static implicit operator CDevice[](DeviceVector data)
{
return data.m_data;
}

public Int32 PushBack(CDevice[] obj)
{
Int32 temp = 0;
temp = m_data.Length;
System.Array.Resize<CDevice>(ref m_data, temp + obj.Length);
for (Int32 t = 0; t != obj.Length; ++t)
{
m_data[temp + t] = obj[t];
}
return temp;
}

public Int32 PushBack(CDevice obj)
{
Int32 temp = 0;
temp = m_data.Length;
System.Array.Resize<CDevice>(ref m_data, temp + 1);
m_data[temp] = obj;
return temp;
}

public Int32 Find(CDevice obj)
{
if (m_data != null)
{
for (Int32 t = 0; t != m_data.Length; ++t)
{
if ((Object)m_data[t] == (Object)obj)
{
return t;
}
}
}
return -1;
}
}
