/*
 * Wraps a DB_Ref_Entry array and replaces it with a resized copy on every append or removal. Find
 * compares references only. RemoveElement passes Find's -1 straight on, so removing an absent
 * entry changes nothing and returns -1. The implicit conversion returns the internal array, which
 * later changes do not update.
 */
using System;

public class DbRefEntryVector
{
DB_Ref_Entry[] m_data;

public DbRefEntryVector(DB_Ref_Entry[] data)
{
m_data = data;
}

public Int32 Length
{
get
{
return m_data.Length;
}
}



public static implicit operator DB_Ref_Entry[](DbRefEntryVector data)
{
return data.m_data;
}

public Int32 RemoveElementAt(Int32 index)
{
Int32 si = 0;
DB_Ref_Entry[] temp = null;

if ((index < 0) || (index >= m_data.Length))
return -1;

temp = new DB_Ref_Entry[m_data.Length - 1];

si = 0;
for (Int32 t = 0; t != m_data.Length; ++t)
{
if (t != index)
{
temp[si] = m_data[t];
++si;
}
}
m_data = temp;
return index;
}

public Int32 RemoveElement(DB_Ref_Entry obj) {
return RemoveElementAt(Find(obj));
}

public Int32 PushBack(DB_Ref_Entry obj)
{
Int32 index = m_data.Length;
System.Array.Resize<DB_Ref_Entry>(ref m_data, index + 1);
m_data[index] = obj;
return index;
}

public Int32 Find(DB_Ref_Entry obj)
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
