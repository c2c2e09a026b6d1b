/// <summary>
/// Holds one spectrum capture. The Capture setter builds a Samples that copies the capture settings
/// and keeps one byte per point. add appends received bytes, updates the decoded minimum and
/// maximum, and raises SamplesRetrieved. ClipboardData renders the raw points as tab-separated
/// text. Size is the point count the capture asked for, while Samples.Count is how many bytes have
/// arrived.
/// </summary>
public class CSpectrum
{
    public class Samples
    {
        byte[] m_data;
        int m_size;
        int m_min;
        int m_max;

        POSITION m_position;
        POLARIZATION m_polarization;
        bool m_wideband;
        BAND m_band;
        int m_freq_start;
        int m_freq_stop;
        int m_samples;
        OS m_os;

        public Samples(CSpectrumAcquisitionRun capture)
        {
            // Fixed 4096-byte buffer; a capture larger than this overruns it in CContainer.Copy.
            m_data = new byte[4096];
            m_size = 0;
            // Min starts at 255 and max at -280, the ends of what the indexer can produce (-25 to
            // -280 or 0 to 255), so the first sample replaces both.
            m_min = 255;
            m_max = -280;
            m_position = capture.Position;
            m_polarization = capture.Polarization;
            m_wideband = capture.Wideband;
            m_band = capture.Band;
            m_freq_start = capture.Start;
            m_freq_stop = capture.Stop;
            m_samples = capture.Samples;
            m_os = OS.UNKNOWN;
        }

        /// <summary>
        /// Each sample is one byte, so Count equals the number of bytes stored.
        /// </summary>
        public int Count { get { return m_size; } }

        public bool add(byte[] data)
        {
            int size = m_size + CContainer.Copy(data, m_data, m_size);

            // Min and max come through the indexer, so they are in decoded units for the OS set at
            // that moment. For a new OS, clear must come before add.
            for (int i = Count; i < size; i+=1)
            {
                int value = this[i];
                if (value > m_max) m_max = value;
                if (value < m_min) m_min = value;
            }
            m_size = size;

            // Always true, because this format has no end marker.
            return true;
        }
        /// <summary>
        /// Resets the fill count, min and max for the next capture.
        /// </summary>
        public void clear(OS os)
        {
            m_size = 0;
            // The buffer bytes and the capture settings stay; only the decoding mode changes with
            // os.
            m_os = os;
            m_min = 255;
            m_max = -280;
        }

        public int Min { get { return m_min; } }
        public int Max { get { return m_max; } }
        public int Start { get { return m_freq_start; } }
        public int Stop { get { return m_freq_stop; } }

        public int get_RawData(int index)
        {
            // Returns the undecoded byte, which is the value written to the clipboard text.
            return m_data[index];
        }

        [System.Runtime.CompilerServices.IndexerName("Value")]
        public int this[int index]
        {
            get
            {
                // Raw byte r decodes as -(r + 25), for example 40 becomes -65. MXLLORNEREX keeps r
                // unchanged.
                if (m_os == OS.MXLLORNEREX)
                    return (m_data[index]);
                else
                    return -((m_data[index]) + 25);
            }
        }

        /// <summary>
        /// A position prints as "SAT " followed by its enum name.
        /// </summary>
        public string Position { get { return "SAT " + m_position.ToString(); } }
        public string Polarization { get { return m_polarization.ToString(); } }
        public string Wideband { get { return m_wideband.ToString(); } }
        public string Band { get { return m_band.ToString(); } }
    }

    public delegate void SamplesRetrievedEventHandler(CSpectrum spectrum);
    public event SamplesRetrievedEventHandler SamplesRetrieved;
    protected void raise_SamplesRetrieved(CSpectrum value) { SamplesRetrievedEventHandler handler = SamplesRetrieved; if (handler != null) handler(value); }

    Samples m_samples;
    int m_size;

    public CSpectrum()
    {
        // A default capture means m_samples is non-null from construction on.
        Capture = new CSpectrumAcquisitionRun();
    }

    public CSpectrumAcquisitionRun Capture
    {
        set
        {
            m_samples = new Samples(value);
            // Size takes the requested sample count, which can differ from the number of bytes
            // actually received.
            m_size = value.Samples;
        }
    }

    public int Size { get { return m_size; } }

    public string ClipboardData
    {
        get
        {
            string txt = null;
            if (m_samples == null)
                return ("No samples available" + "\n");
            
            txt = "Spectrum Capture (Raw Data):" + "\n";
            txt += "Position" + "\t" + m_samples.Position + "\n";
            txt += "Polarization" + "\t" + m_samples.Polarization + "\n";
            txt += "Wideband" + "\t" + m_samples.Wideband + "\n";
            txt += "Band" + "\t" + m_samples.Band + "\n";
            txt += "Start" + "\t" + m_samples.Start + "\n";
            txt += "Stop" + "\t" + m_samples.Stop + "\n";
            txt += "Count" + "\t" + m_samples.Count + "\n";
            txt += "Size" + "\t " + Size + "\n";
            txt += "\n";
            for (int i = 0; i < m_samples.Count; i+=1)
            {
                // Points are spread evenly from Start to Stop: Start 950, Stop 2150, Size 5 and i
                // 2 give 950 + 1200 × 2 / 4 = 1550. Whenever samples exist, Size must be above 1,
                // because Size − 1 is the divisor.
                int frequency = m_samples.Start + (m_samples.Stop - m_samples.Start) * i / (Size - 1);
                txt += frequency + "\t" + m_samples.get_RawData(i) + "\n";
            }
            return txt;
        }
    }

    public int add(byte[] samples)
    {
        m_samples.add(samples);

        raise_SamplesRetrieved(this);

        // Returns the number of bytes stored so far, after listeners have run.
        return m_samples.Count;
    }
    public void clear(OS os) { m_samples.clear(os); }

    public static implicit operator Samples(CSpectrum spectrum) { return spectrum.m_samples; }
}
