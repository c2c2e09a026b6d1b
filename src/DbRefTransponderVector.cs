/*
 * Holds DB_Ref_Transponder objects in an array that is replaced by a resized copy on every
 * removal, append or insert. An array obtained earlier through the implicit conversion therefore
 * does not follow later changes. Lookup is by reference identity only.
 */
using System;

public class DbRefTransponderVector
{
DB_Ref_Transponder[] m_data;

public DbRefTransponderVector(DB_Ref_Transponder[] data)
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



public static implicit operator DB_Ref_Transponder[](DbRefTransponderVector data)
{
return data.m_data;
}

public Int32 RemoveElementAt(Int32 index)
{
Int32 si = 0;
DB_Ref_Transponder[] temp = null;

if ((index < 0) || (index >= m_data.Length))
return -1;

temp = new DB_Ref_Transponder[m_data.Length - 1];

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

public Int32 RemoveElement(DB_Ref_Transponder obj)
{
return RemoveElementAt(Find(obj));
}

public Int32 PushBack(DB_Ref_Transponder obj)
{
Int32 index = m_data.Length;
System.Array.Resize<DB_Ref_Transponder>(ref m_data, index + 1);
m_data[index] = obj;
return index;
}

public Int32 InsertElementAt(Int32 index, DB_Ref_Transponder obj)
{
if (index < 0)
return -1;

// An index past the end appends instead and returns the real position, so inserting at 10 into
// three items returns 3.
if (index >= m_data.Length)
return PushBack(obj);

DB_Ref_Transponder[] temp = null;
temp = new DB_Ref_Transponder[m_data.Length + 1];

Int32 si = 0;
// si advances only for copied items, so inserting x at 1 into [a, b, c] gives [a, x, b, c].
for (Int32 i = 0; i != temp.Length; ++i)
{
temp[i] = (i != index ? m_data[si++] : obj);
}

m_data = temp;

return index;
}

public Int32 Find(DB_Ref_Transponder obj)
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
