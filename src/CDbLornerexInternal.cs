/*
 * Holds a configuration image as a word array that load fills from exactly SIZE bytes and that
 * serialize turns back into bytes, with CRC32 taken over those same bytes. Each accessor reads or
 * rewrites one word, or one bit field inside a word. Word 0 is the version, words 1 to 3 the name,
 * 4 to 6 the LO values, 7 the boot flags, 8 the port nibbles, and 9 to 11 and 13 the UB on/off
 * bits. Word 12 holds power and AGC, and UB settings, alignment and transponders start at words
 * 16, 48 and 80. Most field setters clear their own bits before ORing in the new value, so
 * neighbouring fields in the same word are kept. The word array starts null, so nothing works
 * before a successful load, and the LO words must be set before transponders are written, because
 * transponder frequencies are stored relative to them.
 */
using System;
using System.Runtime.InteropServices;

public class CDbLornerexInternal
{
    // constants
    public static int SIZE = 448;
    public static int UB_MAX = 32;
    /// <summary>
    /// Length in bytes of the model name, packed four bytes per word into words 1 to 3.
    /// </summary>
    public static int ODU_NAME_SIZE = 12;
    //  variables
    private int[] m_db;
    /// <summary>
    /// Returns a fresh copy of the words, so changes to the returned array do not reach this
    /// object.
    /// </summary>
    public static implicit operator int[](CDbLornerexInternal dbi)
    {
        int[] ret = new int[dbi.m_db.Length];
        CIntArray.Copy(dbi.m_db, ret, 0);
        return ret;
    }
    /// <summary>
    /// Returns -1 and keeps the current words when cfg is null or is not exactly SIZE bytes long;
    /// returns 0 once the bytes are converted and stored.
    /// </summary>
    public int load(byte[] cfg)
    {
        if (cfg == null)
            return -1;
        if (cfg.Length != SIZE)
            return -1;
        m_db = CSerialize.serialize(cfg);
        return 0;
    }
    //14.	8056.100.399  ID00-ODU ID (Shall be read only)
    public UInt32 odu_ver
    {
        get
        {
            // The cast to UInt32 keeps the bit pattern, so a word with bit 31 set reads as a large
            // unsigned value rather than a negative one.
            return (UInt32)m_db[0];
        }
        set
        {
            m_db[0] = (int)value;
        }
    }
    //15.	8056.100.405  ID04-ODU model name (Read/Write)
    public SByte[] odu_name
    {
        get
        {
            int n;
            SByte[] odu_name = new SByte[ODU_NAME_SIZE];
            // Word n + 1 supplies bytes 4n to 4n + 3, lowest byte first; the SByte cast keeps only
            // the low eight bits of each shifted word.
            for (n = 0; n < ODU_NAME_SIZE / 4; n++)
            {
                odu_name[n * 4] = (SByte)(m_db[n + 1] >> 0);
                odu_name[n * 4 + 1] = (SByte)(m_db[n + 1] >> 8);
                odu_name[n * 4 + 2] = (SByte)(m_db[n + 1] >> 16);
                odu_name[n * 4 + 3] = (SByte)(m_db[n + 1] >> 24);
            }
            return odu_name;
        }
        set
        {
            for (int n = 0; n < ODU_NAME_SIZE / 4; n++)
            {
                m_db[n + 1] = 0;
                for (int i = 0; i < 4; i++)
                {
                    // Bytes past the end of value become zero, so {1, 2} gives word 1 = 0x0201 and
                    // clears words 2 and 3, while bytes past ODU_NAME_SIZE are ignored. The byte
                    // cast maps a negative sbyte to 128 to 255 so that it cannot sign-extend over
                    // the higher bytes of the word.
                    int v = ((n * 4 + i) < value.Length) ? (byte)value[n * 4 + i] : 0;
                    m_db[n + 1] |= v << (8 * i);
                }
            }
        }
    }
    //16.	8056.100.411  ID10..13-Light module OUT LO, High (Read/Write)
    public LO odu_stblo
    {
        get
        {
            // LO_LORNEREX decodes raw word 4; the setter re-encodes any LO through the same type
            // before storing its value.
            return new LO_LORNEREX((UInt32)m_db[4]);
        }
        set
        {
            LO_LORNEREX lo = new LO_LORNEREX(value);
            m_db[4] = (Int32)lo.ToValue();
        }
    }
    public LO get_odu_inlo(POSITION pos)
    {
        int n = 0;
        // Positions B and D read word 6 and all other positions read word 5, matching
        // set_odu_inlo.
        if (pos == POSITION.B || pos == POSITION.D)
            n = 1;
        return new LO_LORNEREX((UInt32)m_db[n + 5]);
    }
    /// <summary>
    /// Positions B and D both write word 6, as the getter reads them; every other position writes
    /// word 5.
    /// </summary>
    public void set_odu_inlo(POSITION pos, LO value)
    {
        int n = (pos == POSITION.B || pos == POSITION.D) ? 1 : 0;
        LO_LORNEREX lo = new LO_LORNEREX(value);
        m_db[n + 5] = (Int32)lo.ToValue();
    }
    // 17.	8056.100.461  ID36..37-Boot perameters flags (Read/Write)
    public bool odu_boot_fixed_css
    {
        // The U1 marshalling attributes on these flag accessors present them to interop callers as
        // one-byte bools.
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            // Word 7 layout: bits 0-3, 12-15, 21-24 and 27 are single flags; bits 4-7 hold the
            // DiSEqC mask, 8-11 the output mask, 16-20 the DAC attenuation and 25-26 the satellite
            // group.
            if ((m_db[7] & (1 << 0)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 0);
            }
            else
            {
                m_db[7] &= ~(1 << 0);
            }
        }
    }
    public bool odu_boot_persistent_css
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 1)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 1);
            }
            else
            {
                m_db[7] &= ~(1 << 1);
            }
        }
    }
    public bool odu_boot_ignore_494_607
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 2)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 2);
            }
            else
            {
                m_db[7] &= ~(1 << 2);
            }
        }
    }
    public bool odu_boot_legacy_mode
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 3)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 3);
            }
            else
            {
                m_db[7] &= ~(1 << 3);
            }
        }
    }
    public int odu_boot_diseqc_mask
    {
        get
        {
            // Bits 4-7 read as 0 to 15; the setter masks to four bits, so 0x13 is stored as 3 and
            // the neighbouring flags stay unchanged.
            return (m_db[7] & 0xF0) >> 4;
        }
        set
        {
            m_db[7] &= ~0xF0;
            m_db[7] |= (value << 4) & 0xF0;
        }
    }
    public int odu_boot_output_mask
    {
        get
        {
            // Same four-bit handling as the DiSEqC mask, one nibble higher, in bits 8-11.
            return (m_db[7] & 0xF00) >> 8;
        }
        set
        {
            m_db[7] &= ~0xF00;
            m_db[7] |= (value << 8) & 0xF00;
        }
    }
    public bool odu_boot_hsamp_input
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 12)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 12);
            }
            else
            {
                m_db[7] &= ~(1 << 12);
            }
        }
    }
    public bool odu_boot_hsamp_output
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 13)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 13);
            }
            else
            {
                m_db[7] &= ~(1 << 13);
            }
        }
    }
    public bool odu_boot_agc_freeze_universal
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 14)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 14);
            }
            else
            {
                m_db[7] &= ~(1 << 14);
            }
        }
    }
    public bool odu_boot_agc_freeze_css
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 15)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 15);
            }
            else
            {
                m_db[7] &= ~(1 << 15);
            }
        }
    }
    public int odu_boot_dac_atten
    {
        get
        {
            // Five bits, 16 to 20, give raw codes 0 to 31; setting 33 stores 1.
            return (m_db[7] & 0x1F0000) >> 16;
        }
        set
        {
            m_db[7] &= ~0x1F0000;
            m_db[7] |= (value << 16) & 0x1F0000;
        }
    }
    public bool odu_boot_bs_not_cs
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 21)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 21);
            }
            else
            {
                m_db[7] &= ~(1 << 21);
            }
        }
    }
    public bool odu_boot_sat_cd
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 22)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 22);
            }
            else
            {
                m_db[7] &= ~(1 << 22);
            }
        }
    }
    public bool dlnb_db_up_allowed
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 23)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 23);
            }
            else
            {
                m_db[7] &= ~(1 << 23);
            }
        }
    }
    public bool bypass_out_filter
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 24)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 24);
            }
            else
            {
                m_db[7] &= ~(1 << 24);
            }
        }
    }
    public int odu_boot_sat_group
    {
        get
        {
            // Two bits, 25 and 26, give groups 0 to 3. Setting 5 shifts into bits 25 and 27, the
            // mask keeps only bit 25, so the group becomes 1 and the single-band flag at bit 27 is
            // untouched.
            return (m_db[7] & 0x6000000) >> 25;
        }
        set
        {
            m_db[7] &= ~0x6000000;
            m_db[7] |= (value << 25) & 0x6000000;
        }
    }
    public bool odu_boot_sat_single_band
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            if ((m_db[7] & (1 << 27)) != 0)
                return true;
            else
                return false;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            if (value)
            {
                m_db[7] |= (1 << 27);
            }
            else
            {
                m_db[7] &= ~(1 << 27);
            }
        }
    }
    // 18.	8056.100.465  ID40..47CSS-(Port1)UB0..UB7 WB-Type and on/off (Read/Write)
    public int[] odu_ports
    {
        get
        {
            int n;
            int[] odu_ports = new int[8];
            for (n = 0; n < odu_ports.Length; n++)
                odu_ports[n] = ((m_db[8] >> ((n) << 2)) & 0xF);
            return odu_ports;
        }
        set
        {
            // Only as many nibbles as value has entries are rewritten, each masked to four bits;
            // the remaining nibbles keep their stored values.
            for (int n = 0; n < value.Length; n++)
            {
                m_db[8] &= (~(0xF << (n << 2)));
                m_db[8] |= ((value[n]) & 0xF) << (n << 2);
            }
        }
    }
    // 19.	8056.100.465 ID50..51 CSS-Default: UB0..UB7 on/off (Read/Write)
    [return: MarshalAs(UnmanagedType.U1)]
    public bool get_odu_css_default(Int32 index)
    {
        // The index is a bit number, so index 3 tests bit 3 of word 9.
        return _get_ub_on(m_db[9], index);
    }
    public int odu_css_default
    {
        get
        {
            return m_db[9];
        }
        set
        {
            m_db[9] = value;
        }
    }
    public void set_odu_css_default(int index, [MarshalAs(UnmanagedType.U1)] bool value) { m_db[9] = _set_ub_on(m_db[9], index, value); }
    //20.	8056.100.481  ID52..53 CSS: UB's on/off for tilt 50/94 (Read/Write)
    [return: MarshalAs(UnmanagedType.U1)]
    public bool get_odu_css_50494(Int32 index)
    {
        return _get_ub_on(m_db[10], index);
    }
    public int odu_css_50494
    {
        get
        {
            return m_db[10];
        }
        set
        {
            m_db[10] = value;
        }
    }
    public void set_odu_css_50494(int index, [MarshalAs(UnmanagedType.U1)] bool value) { m_db[10] = _set_ub_on(m_db[10], index, value); }
    //21.	8056.100.485 ID54..55 CSS-UB's on/off for tilt 50/607 (Read/Write)
    [return: MarshalAs(UnmanagedType.U1)]
    public bool get_odu_css_50607(Int32 index)
    {
        return _get_ub_on(m_db[11], index);
    }
    public int odu_css_50607
    {
        get
        {
            return m_db[11];
        }
        set
        {
            m_db[11] = value;
        }
    }
    public void set_odu_css_50607(int index, [MarshalAs(UnmanagedType.U1)] bool value) { m_db[11] = _set_ub_on(m_db[11], index, value); }
    //22.	8056.100.489 ID56..57 CSS: UB's on/off mask (Read/Write)
    [return: MarshalAs(UnmanagedType.U1)]
    public bool get_odu_css_mask(Int32 index)
    {
        // The mask sits in word 13, skipping word 12, which holds the power threshold and AGC.
        return _get_ub_on(m_db[13], index);
    }
    public int odu_css_mask
    {
        get
        {
            return m_db[13];
        }
        set
        {
            m_db[13] = value;
        }
    }
    public void set_odu_css_mask(int index, [MarshalAs(UnmanagedType.U1)] bool value) { m_db[13] = _set_ub_on(m_db[13], index, value); }

    //23.	8056.100.493 ID58: Power & AGC Threshold Control (Read/Write)
    public int odu_agc
    {
        get
        {
            // Read-only upper half; the arithmetic shift sign-extends, so a word with bit 31 set
            // gives a negative result.
            return m_db[12] >> 16;
        }
    }
    public int power_threshold
    {
        get
        {
            // Only the threshold divided by 16 is kept in the lower half, so every read returns a
            // multiple of 16.
            return (m_db[12] & 0xFFFF) << 4;
        }
        set
        {
            // Dropping the low four bits first lets values up to 0xFFFFF (1048575) fit into 16
            // bits. For example, 0x12345 is stored as 0x1234 and reads back as 0x12340; any higher
            // bits are cut off and the AGC half is preserved.
            value = value >> 4;
            m_db[12] &= ~0xFFFF;
            m_db[12] |= value & 0xFFFF;
        }
    }
    //24.	8056.100.497  ID64..79 UB 0..15: select frequency (Read/Write)
    public int get_odu_ubx(Int32 index)
    {
        // UB index i lives in word i + 16, which holds the frequency in bits 0-13, the bandwidth
        // code in 14-19, the group in 20-23 and the pin in 24-31.
        return m_db[index + 16];
    }
    public void set_odu_ubx(int index, Int32 value)
    {
        m_db[index + 16] = value;
    }
    public int odu_ubx_pin_mask
    {
        get
        {
            // Mask of the pin field; the unchecked cast lets the 0xFF000000 bit pattern become a
            // negative int.
            return unchecked((int)0xFF000000); }
    }
    public int odu_ubx_group_mask
    {
        get
        {
            // Mask of the four-bit group field in bits 20-23.
            return 0xF00000;
        }
    }
    public int get_odu_ubx_pin(int index)
    {
        // Masking after the shift removes sign extension, so the pin reads 0 to 255.
        return (m_db[index + 16] >> 24) & 0xFF;
    }
    public void set_odu_ubx_pin(int index, int pin)
    {
        // Keeps the low 24 bits (frequency, bandwidth and group) and puts the pin in the top byte;
        // pin bits above the eighth shift out of the word.
        m_db[index + 16] = (m_db[index + 16] & 0xFFFFFF) | (pin << 24);
    }
    public int get_odu_ubx_group(int index)
    {
        return (m_db[index + 16] >> 20) & 0xF;
    }
    public void set_odu_ubx_group(int index, int group)
    {
        m_db[index + 16] &= ~0xF00000;
        // The group is masked to four bits before shifting, so it cannot spill into the pin byte.
        m_db[index + 16] |= (group & 0xF) << 20;
    }
    public int get_odu_ubx_bandwidth(int index)
    {
        int BW = _get_odu_bandwidth(m_db[index + 16]);
        // Group bit 3 is reported as bandwidth bit 6 only while DiSEqC mask bit 3 is clear. Code 9
        // (bandwidth 10) with group 8 and DiSEqC mask 7 returns 10 | 64 = 74.
        if (((get_odu_ubx_group(index) & 0x08) != 0) && ((odu_boot_diseqc_mask & 0x08) == 0))
            BW |= 0x40; // bit 6
        return BW;
    }
    /// <summary>
    /// Bit 6 of value goes into group bit 3 first; the bandwidth setter then masks the code to six
    /// bits, so the flag survives only in the group.
    /// </summary>
    public void set_odu_ubx_bandwidth(int index, int value)
    {
        // When DiSEqC mask bit 3 is set, the group is left alone and bit 6 of value is simply
        // masked away below.
        if ((odu_boot_diseqc_mask & 0x08) == 0)
        {
            if ((value & 0x40) != 0)
                set_odu_ubx_group(index, get_odu_ubx_group(index) | 0x08);
            else
                set_odu_ubx_group(index, get_odu_ubx_group(index) & ~0x08);
        }

        // For 74 the stored code is (74 - 1) & 63 = 9, so a later get returns 10, plus 64 again
        // from the group bit.
        m_db[index + 16] = _set_odu_bandwidth(m_db[index + 16], value);
    }
    public int get_odu_ubx_freq(int index)
    {
        return _get_odu_freq(m_db[index + 16]);
    }
    public void set_odu_ubx_freq(int index, int value)
    {
        m_db[index + 16] = _set_odu_freq(m_db[index + 16], value);
    }
    //25.	8056.100.529 ID80..87 Factory alignment parameters for UB0..UB7 (Read/Write)
    public Int32 get_odu_align(int index)
    {
        // Alignment for UB i lives in word i + 48 and shares the UB frequency and bandwidth
        // layout, with bit 20 as the AGC-variable flag and bits 21-31 as the AGC value.
        return m_db[index + 48];
    }
    public void set_odu_align(int index, Int32 value)
    {
        m_db[index + 48] = value;
    }
    public Int32 get_odu_align_agc_value(Int32 index)
    {
        // Masking with 0x7FF after the shift gives 0 to 2047 and removes sign extension.
        return (m_db[index + 48] >> 21) & 0x7FF;
    }
    public void set_odu_align_agc_value(Int32 index, Int32 value)
    {
        // Bits 0-20 are kept; value is not masked, so only its low 11 bits remain in the word.
        m_db[index + 48] = (m_db[index + 48] & 0x1FFFFF) | (value << 21);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool get_odu_align_agc_variable(Int32 index)
    {
        if ((m_db[index + 48] & (1 << 20)) != 0)
            return true;
        else
            return false;
    }
    public void set_odu_align_agc_variable(Int32 index, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        if (value)
        {
            m_db[index + 48] |= (1 << 20);
        }
        else
        {
            m_db[index + 48] &= ~(1 << 20);
        }
    }
    public Int32 get_odu_align_bandwidth(int index)
    {
        // Unlike get_odu_ubx_bandwidth, no group bit is folded into this result.
        return _get_odu_bandwidth(m_db[index + 48]);
    }
    public void set_odu_align_bandwidth(int index, Int32 value)
    {
        m_db[index + 48] = _set_odu_bandwidth(m_db[index + 48], value);
    }
    public Int32 get_odu_align_freq(int index)
    {
        return _get_odu_freq(m_db[index + 48]);
    }
    public void set_odu_align_freq(int index, Int32 value)
    {
        m_db[index + 48] = _set_odu_freq(m_db[index + 48], value);
    }

    //26.	8056.100.561 ID96..111 frequncy for transponders (Read/Write)
    public int get_odu_freqx(int index)
    {
        // Raw transponder word i + 80: bit 18 is the position, bit 17 the polarization, bit 16 the
        // band and bits 0-13 the frequency offset.
        return m_db[index + 80];
    }
    public void set_odu_freqx(Int32 index, POSITION pos, POLARIZATION pol, BAND band, Int32 freq)
    {
        // D shares B's oscillator word, so it is stored with B's bit.
        if (pos == POSITION.B || pos == POSITION.D)
            m_db[index + 80] |= (1 << 18);
        else
            m_db[index + 80] &= ~(1 << 18);
        if (pol == POLARIZATION.HORIZONTAL)
            m_db[index + 80] |= (1 << 17);
        else
            m_db[index + 80] &= ~(1 << 17);
        if (band == BAND.HIGH)
            m_db[index + 80] |= (1 << 16);
        else
            m_db[index + 80] &= ~(1 << 16);
        // Stores freq minus the LO value for this position and band as it is read from word 5 or 6
        // at this moment. For example, 11000 with an LO value of 9750 stores 1250 as (1250 - 300)
        // * 8 = 7600, and a difference below 300 leaves the field zero.
        m_db[index + 80] = _set_odu_freq(m_db[index + 80], freq - get_odu_inlo(pos)[band]);

    }
    public void set_odu_freqx(int index, int value)
    {
        // Overwrites the whole word, including the position, polarization and band bits.
        m_db[index + 80] = value;
    }
    public POSITION get_odu_freqx_pos(int index)
    {
        // Any position written other than B or D reads back as A, and D reads back as B.
        if ((m_db[index + 80] & (1 << 18)) != 0)
            return POSITION.B;

        return POSITION.A;
    }
    public POLARIZATION get_odu_freqx_polarity(int index)
    {
        if ((m_db[index + 80] & (1 << 17)) != 0)
            return POLARIZATION.HORIZONTAL;

        return POLARIZATION.VERTICAL;
    }
    public BAND get_odu_freqx_band(int index)
    {
        if ((m_db[index + 80] & (1 << 16)) != 0)
            return BAND.HIGH;

        return BAND.LOW;
    }

    /// <summary>
    /// IndexerName exposes this indexer under the name odu_freqx_transponder to callers that see it
    /// as a named property.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("odu_freqx_transponder")]
    public int this[int index]
    {
        get
        {
            // Adds back the LO value for the stored position and band as it is now, so rewriting
            // word 5 or 6 changes the frequency that every transponder reports.
            return _get_odu_freq(m_db[index + 80]) + get_odu_inlo(get_odu_freqx_pos(index))[get_odu_freqx_band(index)];
        }
    }
    // 28.	8056.100.817 ID112..127 Factory alignment parameters for transponders (Read only)
    // 29.	8056.100.921 ID224..227 Checksum (Read/Write)
    public UInt32 CRC32
    {
        get
        {
            // Computed from the current words each time it is read; nothing here stores it back
            // into the word array.
            return CCrc32.compute(CSerialize.serialize(m_db));
        }
    }

    /// <summary>
    /// db conform to the lornerex document 006-8056
    /// </summary>
    /// <returns>object to serialized</returns>
    public byte[] serialize()
    {
        // Uses the same CSerialize helper that load used, turning the words back into bytes.
        return CSerialize.serialize(m_db);
    }

    //  internal atomic manipulations
    [return: MarshalAs(UnmanagedType.U1)]
    private bool _get_ub_on(Int32 value, Int32 ub)
    {
        // ub is a bit number, so ub 2 tests 0x4.
        if ((value & (1 << ub)) != 0)
            return true;
        else
            return false;
    }
    private Int32 _set_ub_on(Int32 value, Int32 ub, [MarshalAs(UnmanagedType.U1)] bool on)
    {
        if (on)
            return value | (1 << ub);
        else
            return value & ~(1 << ub);
    }
    private int _get_odu_freq(Int32 value)
    {
        // The 14-bit field holds eighths above 300, and integer division drops the remainder.
        // Field 7283 reads 910 + 300 = 1210, and the largest field, 0x3FFF, reads 2347.
        return ((value & 0x3FFF) / 8) + 300;
    }
    private Int32 _set_odu_freq(Int32 value, Int32 freq)
    {
        value &= ~0x3FFF;
        // Frequencies below 300 leave the field zero, which reads back as 300; 1210 stores 7280,
        // and the product fills bits 0-13 for 300 to 2347.
        if (freq >= 300)
            value |= (freq - 300) * 8;
        return value;
    }
    private Int32 _get_odu_bandwidth(Int32 value)
    {
        // Bits 14-19 hold bandwidth minus one, so codes 0 to 63 read as 1 to 64.
        return ((value & 0xFC000) >> 14) + 1;
    }
    /// <summary>
    /// The code is masked to the six-bit field after the subtraction, so bandwidth 64 is stored as
    /// code 63 and nothing reaches the bits above the field.
    /// </summary>
    private Int32 _set_odu_bandwidth(Int32 value, Int32 bandwidth)
    {
        value &= ~0xFC000;
        // Bandwidth 0 wraps to code 63 and reads back as 64.
        value |= ((bandwidth - 1) & 63) << 14;
        return value;
    }

}
