/// <summary>
/// Parses a burn-in record: setHeader checks an 8-byte header, splits it into two status/command
/// pairs and sizes a sample buffer, then add fills that buffer chunk by chunk. Each call raises its
/// event with this object, and listeners reach the parts through the implicit conversions. add
/// needs a header that setHeader has already accepted, and a rejected header leaves every part
/// null.
/// </summary>
public class CBurnIn
{
    public class Command : CNvramBurnInRun
    {
        public Command(int offset, byte[] header)
        {
            // With offset 1, header bytes 1, 2 and 3 go into send bytes 3, 4 and 5 of the
            // inherited frame; offset 5 takes bytes 5 to 7.
            m_frame.send[3] = header[offset];
            m_frame.send[4] = header[offset + 1];
            m_frame.send[5] = header[offset + 2];
        }
    }

    public class Status : CNvramBurnInStatus
    {
        private bool m_started;

        public Status(int offset, byte[] header)
        {
            setStatus(header[offset]);
            // Started is set when bit 7 of the byte is clear, so 0x05 gives true and 0x85 gives
            // false.
            m_started = (header[offset] & 0x80) == 0;
        }

        public bool Started { get { return m_started; } }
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

            // Only samples that this chunk completes are checked. Holding 6 bytes and adding 5
            // gives size 11, so i runs from 3 to 4, and the odd byte waits for the next chunk.
            for (int i = this.Count; i < size / 2; i+= 1)
            {
                // A 0xFFFF sample ends the record: m_size is cut back to just before it, and false
                // tells the reader to stop.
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
            return unchecked((sbyte)m_data[index * 2]);
        }

        [System.Runtime.CompilerServices.IndexerName("Reboot")]
        public byte this[int index]
        {
            get
            {
                return (byte)(8 - CBits.fls8(m_data[index * 2 + 1]));
            }
        }
    }

    public delegate void HeaderChangedEventHandler(CBurnIn burnIn);
    public event HeaderChangedEventHandler HeaderChanged;
    protected void raise_HeaderChanged(CBurnIn value) { HeaderChangedEventHandler handler = HeaderChanged; if (handler != null) handler(value); }

    public delegate void SamplesRetrievedEventHandler(CBurnIn burnIn);
    public event SamplesRetrievedEventHandler SamplesRetrieved;
    protected void raise_SamplesRetrieved(CBurnIn value) { SamplesRetrievedEventHandler handler = SamplesRetrieved; if (handler != null) handler(value); }

    public static int HEADER_SIZE = 8;
    public static int SAMPLE_SIZE = 2;

    Status m_status;
    Command m_command;
    Status m_staRed;
    Command m_cmdRed;
    Samples m_samples;

    public bool setHeader(byte[] header, int samples)
    {
        bool ok = true;
        
        // Rejects any length other than 8, and any header whose byte 2 has a bit above bit 2 set,
        // such as 0x08.
        if (header.Length != HEADER_SIZE)
        ok = false;
        else if ((header[2] & 0xF8) != 0)
        ok = false;
        // On rejection all five parts become null, and HeaderChanged still fires.
        m_status = !ok ? null : new Status(0, header);
        m_command = !ok ? null : new Command(1, header);
        m_staRed = !ok ? null : new Status(4, header);
        m_cmdRed = !ok ? null : new Command(5, header);
        m_samples = !ok ? null : new Samples(samples);

        raise_HeaderChanged(this);

        return ok;
    }
    public bool add(byte[] samples)
    {
        bool ok = m_samples.add(samples);

        raise_SamplesRetrieved(this);

        return ok;
    }

    public static implicit operator Command(CBurnIn burnIn) { return burnIn.m_command; }
    public static implicit operator Status(CBurnIn burnIn) { return burnIn.m_status; }
    public static implicit operator Samples(CBurnIn burnIn) { return burnIn.m_samples; }
}
