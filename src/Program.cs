/*
 * Static helpers shared by a Windows Forms tool that builds and reads settings for an outdoor
 * unit. Startup reads command-line flags, then starts a worker thread tied to an inter-thread
 * channel. It then runs the main form and posts an exit request once the form closes. The other
 * helpers turn database values and bit masks into comma-separated text, pack and unpack big-endian
 * integers, and compute checksums and variable-length codes over raw byte pointers. They also
 * build frames for channel changes or power-off under two standards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

internal static class Program
{
    /// <summary>
    /// Both flags are set only by Main's arguments; each occurrence of a name flips its flag, so
    /// giving it twice leaves it false.
    /// </summary>
    internal static bool FULL_VERSION;
    internal static bool STATIC_ONLY;

    /// <summary>
    /// Gives the path of a new temp file marked Temporary, or null after writing the exception to
    /// the console; pass the result to DeleteTempFile, which accepts that null.
    /// </summary>
    internal static string CreateTempFile()
    {
        string name = null;
        try {
            name = Path.GetTempFileName();
            FileInfo info = new FileInfo(name);
            info.Attributes = FileAttributes.Temporary;
        } catch (Exception ex) {
            Console.WriteLine("Exception: ({0})", ex);
            return null;
        }
        return name;
    }

    internal static void DeleteTempFile(string filename)
    {
        if (filename != null)
            File.Delete(filename);
    }

    /// <summary>
    /// Counts set bits by shifting the mask right one bit at a time, so 0b1011 gives 3.
    /// </summary>
    internal static int CountBits(uint mask)
    {
        int count = 0;
        while (mask != 0) {
            count += (int)(mask & 1);
            mask >>= 1;
        }
        return count;
    }

    /// <summary>
    /// Builds the port table from input.Map, then writes the ports, the same LO to both positions
    /// and a boot flag into the database. A null input leaves the database unchanged.
    /// </summary>
    internal static void ApplyInput(CDbLornerexInternal db, CDevConfig.INPUT mode, DevInput input)
    {
        if (input == null)
            return;

        int[] ports = new int[input.Map.Length];
        for (int i = 0; i < ports.Length; i++) {
            switch (mode) {
            case CDevConfig.INPUT.QUATTRO_A:
            case CDevConfig.INPUT.QUATTRO_C:
                // QUATTRO_A and C keep the first half of the map and fill the rest with 15; B and
                // D do the reverse. For a four-entry map under QUATTRO_B this gives [15, 15,
                // Map[2], Map[3]].
                ports[i] = i < ports.Length / 2 ? input.Map[i] : 15;
                break;
            case CDevConfig.INPUT.QUATTRO_B:
            case CDevConfig.INPUT.QUATTRO_D:
                ports[i] = i < ports.Length / 2 ? 15 : input.Map[i];
                break;
            default:
                ports[i] = input.Map[i];
                break;
            }
        }
        db.set_odu_inlo(POSITION.A, input.Lo);
        db.set_odu_inlo(POSITION.B, input.Lo);
        db.odu_ports = ports;
        // True only for WIDEBAND_CD, QUATTRO_C and QUATTRO_D.
        db.odu_boot_sat_cd = mode == CDevConfig.INPUT.WIDEBAND_CD
            || mode == CDevConfig.INPUT.QUATTRO_C
            || mode == CDevConfig.INPUT.QUATTRO_D;
    }

    /// <summary>
    /// Counts consecutive set bits from bit 0 upward, stopping at the first clear bit, so 0b0111
    /// gives 3 and 0b0110 gives 0.
    /// </summary>
    internal static int CountLowBits(uint mask)
    {
        int count = 0;
        for (int i = 0; i < 32; i++) {
            if ((mask & (1u << i)) == 0)
                break;
            count++;
        }
        return count;
    }

    /// <summary>
    /// Lists set bits as 1-based numbers, writing runs of three or more as a range. For 0x3D, bit 0
    /// gives "1", bit 1 is clear, and bits 2 to 5 give "3-6", so the result is "1,3-6". A mask of
    /// zero yields "0".
    /// </summary>
    internal static string MaskToRanges(uint mask)
    {
        string text = null;
        int bit = 0;
        while (bit < 32) {
            int run = CountLowBits(mask >> bit);
            if (run == 0) {
                bit++;
                continue;
            }
            text = text == null ? "" : text + ",";
            // A run of one or two bits emits only its first bit and steps by one, so the second
            // bit of a pair is listed on the next pass.
            if (run <= 2) {
                text += (bit + 1).ToString();
                bit++;
            } else {
                text += (bit + 1).ToString() + "-" + (bit + run).ToString();
                bit += run;
            }
        }
        if (text == null)
            text = "0";
        return text;
    }

    /// <summary>
    /// Returns "freq,group,bandwidth,pin,agc". The group is limited to the bits in the boot DiSEqC
    /// mask.
    /// </summary>
    internal static string UBConfigText(CDbLornerexInternal database, int ub)
    {
        int pin = database.get_odu_ubx_pin(ub);
        int bandwidth = database.get_odu_ubx_bandwidth(ub);
        int group = database.get_odu_ubx_group(ub) & database.odu_boot_diseqc_mask;
        int freq = database.get_odu_ubx_freq(ub);
        string text = freq.ToString() + "," + group.ToString() + "," + bandwidth.ToString() + "," + pin.ToString();

        // A variable AGC, or a stored value of 0, is written as 0. Otherwise the value is offset
        // by 1024 and scaled by 512, so 1030 becomes 3072.
        int agc = database.get_odu_align_agc_variable(ub) ? 0 : database.get_odu_align_agc_value(ub);
        if (agc != 0)
            agc = (agc - 1024) * 512;
        text += "," + agc.ToString();
        return text;
    }

    internal static string AlignText(CDbLornerexInternal database, int ub)
    {
        int bandwidth = database.get_odu_align_bandwidth(ub);
        int agc = database.get_odu_align_agc_value(ub);
        int freq = database.get_odu_align_freq(ub);
        return freq.ToString() + "," + agc.ToString() + "," + bandwidth.ToString();
    }

    /// <summary>
    /// Returns "position,value,H|V", with the value read through the database indexer.
    /// </summary>
    internal static string FreqText(CDbLornerexInternal database, int ub)
    {
        string polarity = database.get_odu_freqx_polarity(ub) == POLARIZATION.HORIZONTAL ? "H" : "V";
        int value = database[ub];
        return database.get_odu_freqx_pos(ub).ToString() + "," + value.ToString() + "," + polarity;
    }

    internal static string ProductName(int item)
    {
        if (item == 5357)
            return "MCR 532";
        return item.ToString();
    }

    /// <summary>
    /// Packs the bytes big-endian, with a as the most significant byte; the array overload reads
    /// the first four bytes.
    /// </summary>
    internal static uint ToUInt32(byte a, byte b, byte c, byte d)
    {
        return (uint)a << 24 | (uint)b << 16 | (uint)c << 8 | d;
    }

    internal static uint ToUInt32(byte[] data)
    {
        return ToUInt32(data[0], data[1], data[2], data[3]);
    }

    /// <summary>
    /// Processes each byte MSB-first through a 16-bit register: the byte is XORed into the high
    /// half, then for eight rounds the constant is XORed in when the top bit is set, before each
    /// left shift. The high byte of the register is the result.
    /// </summary>
    internal static unsafe byte Crc8(byte* data, int len)
    {
        ushort crc = 0;
        for (int i = 0; i < len; i++, data++) {
            crc = (ushort)(crc ^ (*data << 8));
            for (int bit = 0; bit < 8; bit++) {
                if ((crc & 0x8000) != 0)
                    crc = (ushort)(crc ^ 0x8380);
                crc = (ushort)(crc << 1);
            }
        }
        return (byte)(crc >> 8);
    }

    /// <summary>
    /// Reverses each four-byte group in place, turning big-endian words into little-endian and
    /// back. size is a byte count, walked in steps of four.
    /// </summary>
    internal static unsafe void big_little_swap(void* @in, int size)
    {
        byte* p = (byte*)@in;
        for (int i = 0; i < size; i += 4, p += 4) {
            byte tmp = p[0];
            p[0] = p[3];
            p[3] = tmp;
            tmp = p[1];
            p[1] = p[2];
            p[2] = tmp;
        }
    }

    /// <summary>
    /// Compares from minlen onward, treating the first minlen bytes as already matched. It returns
    /// the first index where the strings differ, or maxlen; for example "abcx" against "abcy" with
    /// minlen 1 returns 3.
    /// </summary>
    internal static unsafe uint MatchLength(byte* str1, byte* str2, uint minlen, uint maxlen)
    {
        uint i = minlen;
        while (i < maxlen && str1[i] == str2[i])
            i++;
        return i;
    }

    /// <summary>
    /// Writes x as big-endian 7-bit groups, with the high bit set on every byte but the last, and
    /// returns the byte count (1 to 5).
    /// </summary>
    internal static unsafe int EncodeVarLength(uint x, byte* buf)
    {
        // x >> 3 puts the top group of a five-group (35-bit) layout into the top seven bits of
        // rest. Each shift by 7 brings the next group up until a nonzero one is found. For x = 300
        // this stops at two groups and writes 0x82 then 0x2C.
        uint rest = x >> 3;
        int groups = 5;
        while (groups >= 2) {
            if ((rest & 0xFE000000u) != 0)
                break;
            rest <<= 7;
            groups--;
        }
        for (int i = groups - 1; i >= 0; i--) {
            int value = (int)(x >> (i * 7)) & 127;
            if (i > 0)
                value |= 128;
            *buf = (byte)value;
            buf++;
        }
        return groups;
    }

    internal static void SetToolTip(ToolStripMenuItem item, string caption)
    {
        item.AutoToolTip = true;
        item.ToolTipText = caption;
    }

    internal static Rectangle ContentBounds(Panel panel)
    {
        return new Rectangle(35, 20, panel.Size.Width - 35, panel.Size.Height - 50);
    }

    /// <summary>
    /// Gives the index of the lowest set bit, or -1 when the mask is zero.
    /// </summary>
    internal static int FirstBit(uint mask)
    {
        for (int i = 0; i < 32; i++) {
            if ((mask & (1u << i)) != 0)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Bit i is set for each non-null cfg[i]. A nonzero ub instead asks about the single slot ub-1
    /// and returns 1 or 0.
    /// </summary>
    internal static uint ConfiguredMask(DB_DEV_Config[] cfg, int ub)
    {
        uint mask = 0;
        for (int i = 0; i < cfg.Length; i++) {
            if (cfg[i] != null)
                mask |= 1u << i;
        }
        if (ub != 0)
            return (mask & (1u << (ub - 1))) != 0 ? 1u : 0u;
        return mask;
    }

    /// <summary>
    /// index counts 16-bit words, so index 3 reads bytes 6 and 7 as a big-endian value.
    /// </summary>
    internal static ushort ReadUInt16(byte[] data, int index)
    {
        index <<= 1;
        return (ushort)(data[index] << 8 | data[index + 1]);
    }

    /// <summary>
    /// Uses only the low seven bits, so 0x85 gives 5 * 2 - 54 = -44; the results run from -54 to
    /// 200.
    /// </summary>
    internal static int DecodeLevel(int value)
    {
        return (value & 127) * 2 - 54;
    }

    /// <summary>
    /// Returns a path only when copying is allowed, the data is exactly a DataObject, and the
    /// "FileNameW" format holds exactly one non-null name.
    /// </summary>
    internal static string GetDroppedFile(DragEventArgs e)
    {
        if ((e.AllowedEffect & DragDropEffects.Copy) != DragDropEffects.Copy)
            return null;
        if (e.Data == null || e.Data.GetType() != typeof(DataObject))
            return null;
        // Mono hands the dropped file's name as a plain string.
        object data = ((DataObject)e.Data).GetData("FileNameW");
        string[] files = data is string ? new string[] { (string)data } : data as string[];
        if (files == null || files.Length != 1 || files[0] == null)
            return null;
        return files[0];
    }

    internal static string UBName(int index)
    {
        return "UB " + (index + 1);
    }

    internal static string RangeText(string param, int from, int to)
    {
        return param + " (from " + from + "MHz to " + to + "MHz)";
    }

    internal static void InitRange(NumericUpDown nud, decimal min, decimal dflt, decimal max)
    {
        nud.Minimum = min;
        nud.Maximum = max;
        nud.Value = dflt;
    }

    /// <summary>
    /// Widens Minimum or Maximum before assigning, so an out-of-range value is kept instead of
    /// rejected by the control.
    /// </summary>
    internal static void SetValue(NumericUpDown nud, decimal value)
    {
        if (value < nud.Minimum)
            nud.Minimum = value;
        if (value > nud.Maximum)
            nud.Maximum = value;
        nud.Value = value;
    }

    /// <summary>
    /// Chooses the frame class from the standard, whether lo is null (power-off) and whether pin is
    /// 256 (the class without a pin). Any other standard returns null.
    /// </summary>
    internal static CFilter CreateFrame(DB_UB_Config cfg, LO lo)
    {
        if (cfg.standard == STANDARD.EN50494) {
            if (lo == null) {
                if (cfg.pin == 256)
                    return new CFramePowerOffI(cfg.ub);
                return new CFramePowerOffIPin(cfg.ub, cfg.pin);
            }
            CFrameChannelChangeI frame;
            if (cfg.pin == 256)
                frame = new CFrameChannelChangeI(cfg.ub);
            else
                frame = new CFrameChannelChangeIPin(cfg.ub, cfg.pin);
            frame.Lo = lo;
            frame.Position = cfg.position;
            frame.Polarization = cfg.polarization;
            frame.Frequency = cfg.Frequency;
            frame.Transponder = cfg.Transponder;
            return frame;
        }
        // Unlike the EN50494 branch, this channel-change frame gets no Frequency, only the
        // transponder.
        if (cfg.standard == STANDARD.EN50607) {
            if (lo == null) {
                if (cfg.pin == 256)
                    return new CFramePowerOffII(cfg.ub);
                return new CFramePowerOffIIPin(cfg.ub, cfg.pin);
            }
            CFrameChannelChangeII frame;
            if (cfg.pin == 256)
                frame = new CFrameChannelChangeII(cfg.ub);
            else
                frame = new CFrameChannelChangeIIPin(cfg.ub, cfg.pin);
            frame.Lo = lo;
            frame.Position = cfg.position;
            frame.Polarization = cfg.polarization;
            frame.Transponder = cfg.Transponder;
            return frame;
        }
        return null;
    }

    [STAThread]
    internal static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "FULL_VERSION")
                FULL_VERSION = !FULL_VERSION;
            else if (args[i] == "STATIC_ONLY")
                STATIC_ONLY = !STATIC_ONLY;
        }
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        CWorker worker = new CWorker(new CIPC());
        Thread thread = new Thread(new ThreadStart(worker.entryPoint));
        thread.Name = "Worker";
        Form form = new PRIRIRO.Form1(worker);
        // The worker is started before the message loop runs. After Run returns, the EXIT request
        // is the only signal the worker gets to finish.
        thread.Start();
        Application.Run(form);
        worker.IPC.post(new CRequest(CRequest.TYPE.EXIT));
        return 0;
    }

    internal static bool IsReleasedProduct(bool released, int item)
    {
        return released && item == 5357;
    }

    /// <summary>
    /// Keeps the low 14 bits of the id.
    /// </summary>
    internal static int ModuleId(uint id)
    {
        return (int)id & 0x3FFF;
    }

    /// <summary>
    /// The version uses one byte per field, major in the top byte; the lowest byte is read only by
    /// IsValidVersion.
    /// </summary>
    internal static byte VersionMajor(uint version)
    {
        return (byte)(version >> 24 & 0xFF);
    }

    internal static byte VersionMinor(uint version)
    {
        return (byte)(version >> 16 & 0xFF);
    }

    internal static byte VersionPatch(uint version)
    {
        return (byte)(version >> 8 & 0xFF);
    }

    /// <summary>
    /// Valid only when every one of the four bytes is nonzero, so 0x01020300 is rejected.
    /// </summary>
    internal static bool IsValidVersion(uint version)
    {
        return (version & 0xFF000000u) != 0 && (version & 0x00FF0000u) != 0
            && (version & 0x0000FF00u) != 0 && (version & 0x000000FFu) != 0;
    }

    /// <summary>
    /// Labels the atom "Block n/count" and gives it the index-th equal share of atom.Count, shifted
    /// by 6. For Count 100, index 1 and count 4, the bounds are 31 and 56. A null atom passes
    /// through as null.
    /// </summary>
    internal static CProgress.CAtom SetBlock(CProgress.CAtom atom, int index, int count)
    {
        if (atom == null)
            return null;
        atom.Text = "Block " + (index + 1) + "/" + count;
        atom.setBoundaries((uint)(atom.Count * index) / (uint)count + 6u,
            (uint)(atom.Count * (index + 1)) / (uint)count + 6u);
        return atom;
    }
}
