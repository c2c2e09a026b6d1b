using System;


    class CFramePowerOffIIPin : CFramePowerOffII
    {
        /// <summary>
        /// Hides the base static fromArray, so a call through this class name parses the PIN form.
        /// Returns null when the base parse rejects the trimmed copy or probe fails on the full
        /// data.
        /// </summary>
        new public static CFramePowerOffIIPin fromArray(byte[] data)
        {
			byte []crc;
			CFramePowerOffIIPin c = null;

			// Sub copies, so the decrement below leaves the caller's array unchanged.
			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;

			// Reverses the constructor's increment of send[0], so the copy carries the header
			// value the base form has.
			crc[0]--;
			if (CFramePowerOffII.fromArray(crc) == null)
				return null;
			
			// Built with ub 0 and pin 0; the result of probe(data, 1, 1) decides whether it is
			// returned.
			c = new CFramePowerOffIIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }

        /// <summary>
        /// The one-byte resize and the increment of send[0] happen together, and fromArray depends
        /// on that pairing. Pin is set last, after the buffer has its extra byte.
        /// </summary>
        public CFramePowerOffIIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            ++m_frame.send[0];
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            // The setter keeps only the low 8 bits, so a Pin of 300 reads back as 44.
            get { return m_frame.send[4]; }
            set { m_frame.send[4] = (byte)value; }
        }
    }

    class CFrameSwitchOnCwCenterIIPin : CFrameSwitchOnCwCenterII
    {
        /// <summary>
        /// Same scheme as CFramePowerOffIIPin.fromArray, parsed through
        /// CFrameSwitchOnCwCenterII.fromArray.
        /// </summary>
        new public static CFrameSwitchOnCwCenterIIPin fromArray(byte[] data)
        {
			byte []crc;
			CFrameSwitchOnCwCenterIIPin c = null;

			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;

			crc[0]--;
			if (CFrameSwitchOnCwCenterII.fromArray(crc) == null)
				return null;
			
			c = new CFrameSwitchOnCwCenterIIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }

        public CFrameSwitchOnCwCenterIIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            ++m_frame.send[0];
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            get { return m_frame.send[4]; }
            set { m_frame.send[4] = (byte)value; }
        }
    }

    class CFrameSwitchOnCwCenter20MHZIIPin : CFrameSwitchOnCwCenter20MHZII
    {
        /// <summary>
        /// Same scheme, parsed through CFrameSwitchOnCwCenter20MHZII.fromArray.
        /// </summary>
        new public static CFrameSwitchOnCwCenter20MHZIIPin fromArray(byte[] data)
        {
			byte []crc;

			CFrameSwitchOnCwCenter20MHZIIPin c = null;

			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;

			crc[0]--;
			if (CFrameSwitchOnCwCenter20MHZII.fromArray(crc) == null)
				return null;
			
			c = new CFrameSwitchOnCwCenter20MHZIIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }

        public CFrameSwitchOnCwCenter20MHZIIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            ++m_frame.send[0];
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            get { return m_frame.send[4]; }
            set { m_frame.send[4] = (byte)value; }
        }
    }

    class CFrameSwitchAllOnIIPin : CFrameSwitchAllOnII
    {
        /// <summary>
        /// Same scheme, parsed through CFrameSwitchAllOnII.fromArray.
        /// </summary>
        new public static CFrameSwitchAllOnIIPin fromArray(byte[] data)
        {
			byte []crc;

			CFrameSwitchAllOnIIPin c = null;

			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;

			crc[0]--;
			if (CFrameSwitchAllOnII.fromArray(crc) == null)
				return null;
			
			c = new CFrameSwitchAllOnIIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }

        public CFrameSwitchAllOnIIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            ++m_frame.send[0];
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            get { return m_frame.send[4]; }
            set { m_frame.send[4] = (byte)value; }
        }
    }

    class CFrameChannelChangeIIPin : CFrameChannelChangeII
    {

        /// <summary>
        /// Same scheme, parsed through CFrameChannelChangeII.fromArray.
        /// </summary>
        new public static CFrameChannelChangeIIPin fromArray(byte[] data)
        {
			byte []crc;

			CFrameChannelChangeIIPin c = null;

			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;

			crc[0]--;
			if (CFrameChannelChangeII.fromArray(crc) == null)
				return null;
			
			c = new CFrameChannelChangeIIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }

        public CFrameChannelChangeIIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            ++m_frame.send[0];
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            get { return m_frame.send[4]; }
            set { m_frame.send[4] = (byte)value; }
        }
    }

    class CFramePowerOffIPin : CFramePowerOffI
    {
        new public static CFramePowerOffIPin fromArray(byte[] data)
        {
			byte []crc;

			CFramePowerOffIPin c = null;

			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;
			
			crc[2] -= 2;
			if (CFramePowerOffI.fromArray(crc) == null)
				return null;

			c = new CFramePowerOffIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }


        public CFramePowerOffIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            // Paired with the subtraction of 2 in fromArray; Pin then lives at send[5].
            m_frame.send[2] += 2;
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            get { return m_frame.send[5]; }
            set { m_frame.send[5] = (byte)value; }
        }
    }
	
	
	class CFrameChannelChangeIPin : CFrameChannelChangeI
    {
        /// <summary>
        /// Same scheme as CFramePowerOffIPin.fromArray, with byte 2 lowered by two before
        /// CFrameChannelChangeI.fromArray.
        /// </summary>
        new public static CFrameChannelChangeIPin fromArray(byte[] data)
        {
			byte []crc;

			CFrameChannelChangeIPin c = null;

			crc = CContainer.Sub(data, 0, data.Length - 1);
            if (crc.Length == 0)
                return null;
			
			crc[2] -= 2;
			if (CFrameChannelChangeI.fromArray(crc) == null)
				return null;

			c = new CFrameChannelChangeIPin(0, 0);
			return (c.probe(data, 1, 1) ? c : null);
        }


        public CFrameChannelChangeIPin(int ub, int pin)
            : base(ub)
        {
            Array.Resize<byte>(ref m_frame.send, m_frame.send.Length + 1);
            m_frame.send[2] += 2;
            m_name += " (PIN)";
            
            Pin = pin;
        }

        [System.ComponentModel.CategoryAttribute("Properties")]
        public int Pin
        {
            get { return m_frame.send[5]; }
            set { m_frame.send[5] = (byte)value; }
        }
    }
