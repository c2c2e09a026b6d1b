/// <summary>
/// Decodes a long-term log: setHeader unpacks hours and a temperature range from an 8-byte header
/// and sizes a sample buffer, then add fills the buffer chunk by chunk and stops at a 0xFFFF
/// sample. Each 2-byte sample packs a 7-bit temperature level, a 5-bit channelizer field and a
/// 4-bit reboot field.
/// </summary>
public class CLongTermLog
{
    public class Header : CNvramLtlStatus
    {
        public Header(byte[] header)
        {
            m_reboot = 0;
            // Hours span 18 bits: byte 0, byte 1 and the top two bits of byte 2. For example,
            // 0x00, 0x01, 0x40 gives 4 + 1 = 5.
            m_hours = header[0] << 10 | header[1] << 2 | header[2] >> 6;
            m_Tmin = Program.DecodeLevel(header[2] << 1 | header[3] >> 7);
            m_Tmax = Program.DecodeLevel(header[3]);
        }
    }

    public class Samples
    {
        private byte[] m_data;
        private int m_size;
        private sbyte m_Tmin;
        private sbyte m_Tmax;

        public Samples(int count)
        {
            m_data = new byte[count];
            m_size = 0;
            m_Tmin = sbyte.MaxValue;
            m_Tmax = sbyte.MinValue;
        }

        public int Count { get { return m_size / 2; } }

        public bool add(byte[] data)
        {
            int size = m_size + CContainer.Copy(data, m_data, m_size);

            for (int i = this.Count; i < size / 2; i+=1)
            {
                if (Program.ReadUInt16(m_data, i) == 0xFFFF)
                {
                    m_size = i * 2;
                    return false;
                }
                sbyte T = get_Temperature(i);
                if (T > m_Tmax) m_Tmax = T;
                if (T < m_Tmin) m_Tmin = T;
            }
            m_size = size;
            return true;
        }

        public sbyte MinTemperature { get { return m_Tmin; } }
        public sbyte MaxTemperature { get { return m_Tmax; } }

        public sbyte get_Temperature(int index)
        {
            return (sbyte)Program.DecodeLevel(m_data[index * 2] >> 1);
        }

        public byte get_Channelizers(int index)
        {
            // Bit 0 of the even byte becomes bit 4, and the high nibble of the odd byte fills the
            // low bits, so 0x01, 0x30 gives 19.
            return (byte)(((m_data[index * 2 + 1] >> 4) | (m_data[index * 2] << 4)) & 0x1F);
        }

        [System.Runtime.CompilerServices.IndexerName("Reboot")]
        public byte this[int index]
        {
            get
            {
                return (byte)(4 - CBits.fls8(m_data[index * 2 + 1] & 0x0Fu));
            }
        }
    }

    public static int HEADER_SIZE = 8;
    public static int SAMPLE_SIZE = 2;
    public static int DURATION_MAX = 0x7FC;
    public static int CHANNEL_MAX = 32;

    Header m_header;
    Samples m_samples;

    /// <summary>
    /// Without a header, Hours is int.MaxValue, so it compares above any decoded count.
    /// </summary>
    public int Hours { get { return m_header == null ? int.MaxValue : m_header.Hours; } }

    public bool setHeader(byte[] header, int samples)
    {
        // Only the length is checked, and no event is raised. add must not be called before this
        // succeeds.
        if (header.Length != HEADER_SIZE) return false;
        m_header = new Header(header);
        m_samples = new Samples(samples);
        return true;
    }

    public bool add(byte[] samples)
    {
        return m_samples.add(samples);
    }

    public static implicit operator Header(CLongTermLog ltl) { return ltl.m_header; }
    public static implicit operator Samples(CLongTermLog ltl) { return ltl.m_samples; }
}
