/*
 * Holds a growable byte buffer and static slicing helpers. PushBack appends by reallocating the
 * array. The implicit byte[] conversion hands out the current internal array itself, so an array
 * taken before a later PushBack no longer follows the buffer.
 */
using System;
using System.Collections.Generic;


    public class CContainer
    {
        byte[] m_data;
        /// <summary>
        /// Returns a new array that copies length bytes starting at index. Returns null when length
        /// is negative or the range runs past the end.
        /// </summary>
        public static byte[] Sub(byte[] data, int index, int length)
        {
            int i;
            byte[] bytes = null;

            if (length < 0 || data.Length < index + length)
                return null;

            bytes = new byte[length];
            for (i = 0; i < length; i++)
                bytes[i] = data[index + i];
            
            return bytes;
        }

        public static byte[] Sub(byte[] data, int index)
        {
            return Sub(data, index, data.Length - index);
        }

        public int Length
        {
            get { return m_data.Length; }
        }

        public static int Copy(byte[] src, byte[] dst, int index)
        {
            src.CopyTo(dst, index);

            return src.Length;
        }

        public CContainer(int size)
        {
            m_data = new byte[size];
        }

        public static implicit operator byte[](CContainer data)
        {
            return data.m_data;
        }


        /// <summary>
        /// Returns the offset where obj starts: a 3-byte buffer given a 2-byte obj grows to 5 bytes
        /// and returns 3.
        /// </summary>
        public int PushBack(byte[] obj)
        {
            int i;
            int index = m_data.Length;

            Array.Resize<byte>(ref m_data, index + obj.Length);
            for (i = 0; i < obj.Length; i++)
                m_data[index + i] = obj[i];

            return index;
        }

        public int PushBack(byte obj)
        {
            int index = m_data.Length;

            Array.Resize<byte>(ref m_data, index + 1);
            m_data[index] = obj;

            return index;
        }
    }
