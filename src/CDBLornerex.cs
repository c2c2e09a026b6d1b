using System;
using System.IO;

// __________________________________________________________________________________________
/// <summary>
/// Specific implementation of the Database for the lornerex ODU
/// </summary>
public class CDBLornerex: CDevice.IDatabase
{
	/// <summary>database internal</summary>
	private CDbLornerexInternal m_db;
	/// <summary>default constructor with specified database</summary>
	/// <param name="db">database raw serialized format</param>
	public CDBLornerex(byte[] db)
	{
		// A non-zero result from load leaves m_db null; every getter then returns null or 0 and
		// configure returns early, but the prepare-based exports do not check for null.
		m_db = new CDbLornerexInternal ();
		if( m_db.load (db) != 0)
		{
			m_db = null;	
		}
	}
	/// <summary>current size of the structure</summary>
	public static int Size
	{
		get 
		{
			return CDbLornerexInternal.SIZE;
		}
	}
	/// <summary>name of the section</summary>
	public string Name
	{
		get
		{
			string name = null;
			sbyte[] db = null;
			char[] item = null;
			int count;
			int i;
			// ____________________
			if( m_db != null)
			{
				db = m_db.odu_name;
				// The whole array is always copied, but count is cut at the first zero byte so the
				// string stops there; with no zero byte all bytes are used.
				count = db.Length;
				item = new char[count];
				for( i = 0; i < count; i++)
				{
					if( db[i] == 0)
					{
						// Only the first zero is kept as the end, since count shrinks and the loop
						// bound is evaluated against the new count.
						count = i;
					}
					item[i] = (char)db[i];
				}
				name = new string (item, 0, count);
			}
			return name;
		}
		set
		{
			int i;
			sbyte[] db = null;
			// ____________________
			if(( value == null)
			|| ( value.Length > CDbLornerexInternal.ODU_NAME_SIZE)
			)
			{
				// error
			}
			else
			{
				// A fresh 12-byte buffer is zero-filled, so a shorter name is padded with zeros;
				// names longer than 12 characters or null are ignored and the stored name is kept.
				db = new sbyte[CDbLornerexInternal.ODU_NAME_SIZE];
				for( i = 0; i < value.Length; i++)
				{
					// Each character is cast to sbyte, so only its low 8 bits are stored;
					// characters above 127 become negative values.
					db[i] = (sbyte) value[i];
				}
				m_db.odu_name = db;
			}
		}
	}
	/// <summary>version and runtime configuration of the ODU</summary>
	public uint Version
	{
		get
		{
			uint version;
			// ____________________
			if( m_db == null)
			{
				version = 0;
			}
			else
			{
				version = m_db.odu_ver;
			}
			return version;
		}
	}
	public DevInput Input
	{
		get
		{
			DevInput input;
			// ____________________
			if( m_db == null)
			{
				input = null;
			}
			else
			{
				// The input is built from the LO pair of input A only, together with the full port
				// map.
				input = new DevInput (m_db.get_odu_inlo (POSITION.A), m_db.odu_ports);
			}
			return input;
		}
	}				
	
	/// <summary>Getter to the device output structure from the standard database</summary>
	
	public	DevOutput[] Output
	{
		get
		{
			DevOutput[] output = null;
			int map;
			int index;
			int power;
			// ____________________
			if( m_db == null)
			{
				output = null;
			}
			else
			{
				// Up to 32 ports, one per bit of the 32-bit output mask; the array is trimmed to
				// the set bits afterwards.
				System.Array.Resize( ref output, 32);
				// set output port power mask
				map = m_db.odu_boot_output_mask;
				// search for correct output
				power = 0;
				for( index = 0; index < output.Length; index++)
				{
					if( (map & (1 << index)) != 0)
					{
						// Entries are packed in bit order, so mask 0x0A gives two outputs, for bit
						// values 2 and 8.
						output[power] = new DevOutput (1 << index, false);
						power = power + 1;
					}
				}
				// With an empty mask this yields a zero-length array, not null.
				System.Array.Resize( ref output, power);
			}
			return output;
		}
	}				

	public int DiseqcMask
	{
		get
		{
			int mask;
			// ____________________
			if( m_db == null)
			{
				mask = 0;
			}
			else
			{
				mask = m_db.odu_boot_diseqc_mask;
			}
			return mask;
		}
	}				

	public int OutputMask
	{
		get
		{
			int mask;
			// ____________________
			if( m_db == null)
			{
				mask = 0;
			}
			else
			{
				mask = m_db.odu_boot_output_mask;
			}
			return mask;
		}
	}				
	
	/// <summary>CRC32 check up of the structure</summary>
	public uint CRC32
	{
		get
		{
			uint crc32;
			// ____________________
			if( m_db == null)
			{
				crc32 = 0x00;
			}
			else
			{
				crc32 = m_db.CRC32;
			}
			return crc32;
		}
	}				
	

	/// <summary>configure UCI structure using ODU structure</summary>
	/// <param name="range">frequency range of the device</param>
	/// <param name="channel">channel configurations (align, dynamic, fixed)</param>
	private void configure(
		CRange range, 
		CDevChannel channel)
	{
		DB_DEV_Config cfg = null;
		int index;
		// ________________________________________
		// for ALIGN bands
		for( index = 0; index < channel.Align.cfg.Length; index++)
		{
			cfg = channel.Align.cfg[index];
			cfg.Range = range;
			// An align band counts as available only when its low 21 bits are non-zero and it also
			// has a fixed frequency entry at the same index.
			cfg.Available = (((m_db.get_odu_align (index) & 0x001FFFFF) != 0)
					&&(m_db.get_odu_freqx (index) != 0));
			// Every align band gets the global DiSEqC mask as its group, not a per-band value.
			cfg.Group = m_db.odu_boot_diseqc_mask;
	        cfg.Frequency = m_db.get_odu_align_freq( index);
		    cfg._AGC = m_db.get_odu_align_agc_value( index);
      	    cfg.Bandwidth = m_db.get_odu_align_bandwidth( index);
			
            cfg.Position = m_db.get_odu_freqx_pos( index);
	        // The indexer on m_db supplies the transponder for this index.
	        cfg.Transponder = m_db [ index];
            cfg.Polarization = m_db.get_odu_freqx_polarity( index);
		}			
		// ________________________________________
		// for dynamic stacking bands
		channel.Dynamic.map = (uint)m_db.odu_css_mask;
		for( index = 0; index < channel.Dynamic.cfg.Length; index++)
		{
			cfg = channel.Dynamic.cfg[index];
			cfg.Range = range;
			{
				bool standard50494 = m_db.get_odu_css_50494 (index);
				bool standard50607 = m_db.get_odu_css_50607 (index);
				// Both standards set maps to EN50XXX; when neither is set, _Standard falls through
				// to EN50607 but Available is false.
				cfg.Available = (standard50494 || standard50607);
				if( standard50494 && standard50607)
				{
					cfg._Standard = STANDARD.EN50XXX;
				}
				else if( standard50494)
				{
					cfg._Standard = STANDARD.EN50494;					
				}
				else
				{
					cfg._Standard = STANDARD.EN50607;					
				}
			}
	        cfg.Frequency = m_db.get_odu_ubx_freq( index);
		    cfg.Group = m_db.get_odu_ubx_group( index);
      	    cfg.Bandwidth = m_db.get_odu_ubx_bandwidth( index);
		    cfg.Pin = m_db.get_odu_ubx_pin( index);
		    // AGC for dynamic and fixed bands is read from the align AGC slot of the same index,
		    // so all three modes share one AGC value per index.
		    cfg._AGC = m_db.get_odu_align_agc_value( index);
		}
		// ________________________________________
		// for CSS bands
		for( index = 0; index < channel.Fixed.cfg.Length; index++)
		{
			cfg = channel.Fixed.cfg[index];
			cfg.Range = range;
			// Fixed bands are shown as available only when the device boots in fixed stacking
			// mode.
			cfg.Available = (m_db.get_odu_css_default( index)
					&& m_db.odu_boot_fixed_css);
	        // Fixed bands read the same user-band slots as dynamic bands, so index i of both modes
	        // shares frequency, group, bandwidth and pin.
	        cfg.Frequency = m_db.get_odu_ubx_freq( index);
		    cfg.Group = m_db.get_odu_ubx_group( index);
      	    cfg.Bandwidth = m_db.get_odu_ubx_bandwidth( index);
		    cfg.Pin = m_db.get_odu_ubx_pin( index);
		    cfg._AGC = m_db.get_odu_align_agc_value( index);
            cfg.Position = m_db.get_odu_freqx_pos( index);
	        cfg.Transponder = m_db [ index];
            cfg.Polarization = m_db.get_odu_freqx_polarity( index);
		}
	}

	/// <summary>configure UCI structure using ODU structure</summary>
	/// <param name="dev">device</param>
	public virtual void configure(
			CDevice dev)
	{
		CDevChannel.Config config = null;
		// ____________________
		if( m_db == null)
		{
			// Without a loaded database the device is left untouched.
			return;
		}
		// ____________________
		dev.RuntimeCfg = this.Version;
		dev.DiseqcMask = this.DiseqcMask;
		dev.OutputMask = this.OutputMask;
		// setup the range
		dev.Range = new CRange (CBand.Ku (), m_db.odu_stblo);
		// setup the port structure
		dev.Port = this.Output;
		// setup attenuation
		if( dev.DacAttenuation != null)
		{
			dev.DacAttenuation.set( m_db.odu_boot_dac_atten);
		}
		// setup power threshold
		if( dev.PowerThreshold != null)
		{
			int threshold = m_db.power_threshold;
			dev.PowerThreshold.set( threshold);
			// A zero threshold is treated as disabled; any other value enables it.
			dev.PowerThreshold.Enabled = (threshold != 0);
		}
		// ____________________
		// setup generic bands
		// ____________________
		configure (
				dev.Range,
				dev.Channel);
		// ____________________
		// select ODU configuration
		// ____________________
   		// if 49407-607 is ignored
		if( m_db.odu_boot_ignore_494_607)
		{
			// if ODU is locked on static stacking, update from default config, default is static stacking
			if( m_db.odu_boot_fixed_css)
			{
				dev.Config.Mode = CDevChannel.MODE.FIXED;
				config = dev.Channel.Fixed;
			}
			else
			{
				dev.Config.Mode = CDevChannel.MODE.ALIGN;
				config = dev.Channel.Align;
			}
		}
		else
		{
			// otherwise, dynamic configuration
			dev.Config.Mode = CDevChannel.MODE.DYNAMIC;
			config = dev.Channel.Dynamic;
		}
		// show the generic cubit bands
		if( (Program.STATIC_ONLY)
		&& (dev.Config.Mode == CDevChannel.MODE.DYNAMIC)
		)
		{
			dev.Config.Mode = CDevChannel.MODE.FIXED;
			config = dev.Channel.Fixed;
		}
		dev.Config.Remap = (config.map != 0);
		dev.Config.Dlnb = m_db.dlnb_db_up_allowed;
		// ________________________________________ Set Interface Options
		// express output configuration
		bool keep_polarity_band = false;
		bool legacy_polarity_band = false;
		// get setup
		bool legacy = m_db.odu_boot_legacy_mode;
		// update
		int mask = m_db.odu_boot_output_mask;
		// Output layout only needs analysis with more than one output bit set; with one output all
		// bands share it.
		if( Program.CountBits( (uint)mask) > 1)
		{
			int i;
			int group;
			// ____________________
			// parse each band of table
			for( i = 0; i < config.cfg.Length; i++)
			{
				group = config.cfg [i].Group;
				// if some ports are affected
				if( (group != 0)
				&& (group != mask)
				)
				{
					keep_polarity_band = true;
					// if legacy polarity applies
					if( (group & dev.LegacyMask) != 0)
					{
						legacy_polarity_band = true;
					}
				}
			}
		}
		// ________________________________________ MODE DYNAMIC
		// if stacking must apply
		if( dev.Config.Mode == CDevChannel.MODE.DYNAMIC)
		{
			// Dynamic mode allows legacy and remap and is chained; DLNB updates are disabled in
			// this mode.
			dev.Config.EnableLegacy = true;
			dev.Config.Legacy = legacy;
			dev.Config.EnableRemap = true;
			dev.Config.Chained = true;
			dev.Config.EnableDlnb = false;
			// if some port polarity bands are inter stacked
			if( keep_polarity_band)
			{
				// if one is legacy
				if( legacy_polarity_band)
				{
					dev.Config.Output = CDevConfig.OUTPUT.INDEPENDENT;
				}
				// otherwise, legacy set
				else
				{
					dev.Config.Output = CDevConfig.OUTPUT.LEGACY;
				}
			}
			// otherwise, shared
			else
			{
				dev.Config.Output = CDevConfig.OUTPUT.SHARED;
			}
		}
		// ________________________________________ MODE STATIC
		// otherwise
		else
		{
			// if some polarity bands is inter stacked
			if( keep_polarity_band || legacy)
			{
				dev.Config.Output = CDevConfig.OUTPUT.LEGACY;
			}
			// otherwise, all bands are different, shared mode
			else
			{
				dev.Config.Output = CDevConfig.OUTPUT.SHARED;
			}
			// output
			dev.Config.EnableLegacy = false;
			// Legacy is only kept in static mode when there are several outputs.
			dev.Config.Legacy = (legacy && Program.CountBits( (uint)mask) > 1);
			dev.Config.EnableRemap = false;
			dev.Config.Chained = false;
			dev.Config.EnableDlnb = true;
		}
		// ________________________________________ Set input options
		dev.Config.Input = getInput( dev);
	}


	// __________________________________________________________________________________________
	/// <summary>save the current configuration to TXT file</summary>
	/// <param name="device">device</param>
	/// <param name="filename">output TXT file</param>
	public virtual void ToTxtFile( CDevice device, string filename)
	{
		StreamWriter writer = null;
		// make sure the configurtion is up to date
		prepare( device);
		// create writer
		writer = new StreamWriter( filename);
		// build string
		writer.WriteLine( "[ODU_VER]");
		writer.WriteLine( "version={0,-20}; {1}", CStringConverter.firmware( m_db.odu_ver, ','), CVersion.getDescription( m_db.odu_ver));
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_NAME]");
		writer.WriteLine( "name={0,-23}; symbolic name, can be obtained from BF 04 5A 1D, or when accessing memory", "\"" + CStringConverter.ToName( m_db.odu_name) + "\"");
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_LO]");
		writer.WriteLine( "stb={0, 5},{1, -5}             ; values to enter for Set Top Box low and high LO", m_db.odu_stblo[BAND.LOW], m_db.odu_stblo[BAND.HIGH]);
		writer.WriteLine( "input_a={0 ,5},{1, -5}         ; values for option input A - can be 0 for switches ", m_db.get_odu_inlo (POSITION.A)[BAND.LOW], m_db.get_odu_inlo (POSITION.A)[BAND.HIGH]);
		writer.WriteLine( "input_b={0, 5},{1, -5}         ; values for option input B - can be 0 for switches ", m_db.get_odu_inlo (POSITION.B)[BAND.LOW], m_db.get_odu_inlo (POSITION.B)[BAND.HIGH]);
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_BOOT]");
		writer.WriteLine( "fixed_css={0,-3}               ; yes\\no, if not, then device starts in dish alignment mode, if yes, fixed channel stacking", m_db.odu_boot_fixed_css ? "yes" : "no");
		writer.WriteLine( "persistent_css={0,-3}          ; yes\\no, when yes, fixed channels stacking or alignment stacking is restored everytime channels are freed.", m_db.odu_boot_persistent_css ? "yes" : "no");
		writer.WriteLine( "ignore_494_607={0,-3}          ; yes\\no  when yes, the device will ignore all 494\\607 command, and will stay in fixed channel stacking (it is a security)", m_db.odu_boot_ignore_494_607 ? "yes" : "no");
		writer.WriteLine( "legacy_mode={0,-3}             ; if no fixed band, option might be to allow legacy mode starting", m_db.odu_boot_legacy_mode ? "yes" : "no");
		writer.WriteLine( "diseqc_mask={0,-3}             ; indicates which Diseqc should be enabled from 1 to 15 generally " , m_db.odu_boot_diseqc_mask);
		writer.WriteLine( "output_mask={0,-3}             ; indicates whether all outputs should be stacked on same or different output 0-1-2", m_db.odu_boot_output_mask);
		// for Broadcom
		if( device.Os == OS.BROADCOM)
		{
			writer.WriteLine( "hsamp_input={0,-3}             ; indicate whether high sampling clock is used for ADC input", m_db.odu_boot_hsamp_input ? "yes" : "no" );
			writer.WriteLine( "hsamp_output={0,-3}            ; indicates whether high sampling clock is used for DAC output", m_db.odu_boot_hsamp_output ? "yes" : "no");
		}
		writer.WriteLine( "agc_freeze_universal={0,-3}    ; indicates whether the AGC should be frozen when in universal mode or not", m_db.odu_boot_agc_freeze_universal ? "yes" : "no");
		writer.WriteLine( "agc_freeze_css={0,-3}          ; indicates whether the AGC should be frozen when in CSS mode", m_db.odu_boot_agc_freeze_css ? "yes" : "no");
		writer.WriteLine( "dac_atten={0,-3}               ; median value =15 - from 0 to 31", m_db.odu_boot_dac_atten);
		if( device.Os == OS.BROADCOM)
		{
			writer.WriteLine( "bs_not_cs={0,-3}               ; when in universal, indicates whether band stacking or channel stacking should be used", m_db.odu_boot_bs_not_cs ? "yes" : "no");
		}
		// The AGC value is printed as at least five hex digits.
		writer.WriteLine( "agc_input=0x{0,-12        }    ; AGC used when using frozen AGC - 16 MSB significant bits only", m_db.odu_agc.ToString ("X5"));
		if( device.Os == OS.BROADCOM)
		{
			writer.WriteLine( "power_threshold=0x{0,-5  }     ; output gain amplification, 0x6A7D6 - +1.5dB, 0x8E01A - +4.0dB, 0xB2C69 - +6.0dB", m_db.power_threshold.ToString ("X5"));
		}
		writer.WriteLine( "sat_cd={0,-3}                  ; if no, device answers to A and B command. If yes, device answers to C and D commands.", m_db.odu_boot_sat_cd ? "yes" : "no");
		writer.WriteLine( "dlnb_db_up_allowed={0,-3}      ; when set does allow DB Updates over DLNB, otherwise DB updates prohibited this way", m_db.dlnb_db_up_allowed ? "yes": "no" );
		if( device.Os == OS.BROADCOM)
		{
			writer.WriteLine( "bypass_out_filter={0,-3}       ; when set does activate bypassing of output filter in order to reduce power consumption", m_db.bypass_out_filter ? "yes" : "no");
		}
		writer.WriteLine( "sat_group={0,-3}               ; satellite group from 0 to 3 to address up to 16 satellites", m_db.odu_boot_sat_group);
		writer.WriteLine( "sat_single_band={0,-3}         ; if no=>standard quattro or wide band LNB, if yes, 4 independant satellites", m_db.odu_boot_sat_single_band ? "yes" : "no");
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_MASK]");
		writer.WriteLine( "default={0,-16            }    ; give a range or explicit values for alignment, fixed channel stacking mode", Program.MaskToRanges( (uint)m_db.odu_css_default));
		writer.WriteLine( "50494={0,-16            }      ; give a range of user bands to be accessible for the 494 standard", Program.MaskToRanges( (uint)m_db.odu_css_50494));
		writer.WriteLine( "50607={0,-16            }      ; provide a range of user bands to be accessible for the 607 standard", Program.MaskToRanges( (uint)m_db.odu_css_50607));
		// if dynamic mask selection is applicable on this device
		if( m_db.odu_css_mask != 0)
		{
			writer.WriteLine( "css_map_607={0,-16            }; provide a mapping for the channels", Program.MaskToRanges( (uint)m_db.odu_css_mask));
		}
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_BAND]");
		writer.Write( "map={0}", m_db.odu_ports[0]);
		// The band map always has eight entries; odu_ports must hold at least that many.
		for( int j = 1; j < 8; j++)
		{
			writer.Write( ",{0}", m_db.odu_ports [j]);
		}
		writer.WriteLine( "         ; map all the inputs to each of the ports");
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_UB_CSS]                ; provide the list of user bands for fixed stacking, 50494, 50607 stacking mode");
		// Only user bands with a non-zero entry are listed, numbered from 1 (UB1 to UB32).
		for( int i = 0; i < CDbLornerexInternal.UB_MAX; i++)
		{
			if( m_db.get_odu_ubx (i) != 0)
			{
				writer.Write("UB{0,-2}={1,-16}       ; freq(MHz)", i+1, Program.UBConfigText( m_db, i));
				if( device.Os == OS.ENTROPIC)
				{
					writer.Write( ", group(2, 4 or 6)");
				}
				if( device.Os == OS.BROADCOM)
				{
					writer.Write( ", group(1 to 15)");
				}
				if( device.Os == OS.MXLLORNEREX)
				{
					writer.Write( ", group(1)");
				}
				writer.Write( ", bw(" + device.Range.BandwidthMin + " to " + device.Range.BandwidthMax + " MHz), pin(dec)");
				// for Entropic
				if( device.Os == OS.ENTROPIC)
				{
					writer.Write(", agc boost(-8192=-4dB, 0=0dB, 8192=+4dB)");
				}
				writer.WriteLine();
			}
		}
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_UB_ALIGN]              ; provide the list of user bands for alignment");
		for( int i = 0; i < CDbLornerexInternal.UB_MAX; i++)
		{
			// Same 21-bit test as configure uses for align availability.
			if( (m_db.get_odu_align (i) & 0x001FFFFF) != 0)
			{
				writer.WriteLine( "UB{0,-2}={1,-16}       ; frequency(MHz) , AGC(0-automatic, >0 : fixed gain), bandwidth(MHz)", i+1, Program.AlignText( m_db, i));
			}
		}
		writer.WriteLine( "");
		writer.WriteLine( "[ODU_FIXED_FREQ]");
		for( int i = 0; i < CDbLornerexInternal.UB_MAX; i++)
		{
			// A fixed frequency entry is listed when it is flagged as default or holds a non-zero
			// value.
			if( m_db.get_odu_css_default (i)
			|| (m_db.get_odu_freqx (i) != 0)
			)
			{
				writer.WriteLine("FREQ{0,-2}={1,-16}     ; satellite option, frequency, polarity : from option, polarity and bands are derived the IF", i+1, Program.FreqText( m_db, i));
			}
		}
		writer.WriteLine( "");
		// An exception while writing leaves the writer open, since there is no using or finally.
		writer.Close( );
	}
	
	/// <summary>save the current configuration to BINARY file</summary>
	/// <param name="device">device</param>
	/// <param name="filename">output BINARY file</param>
	public virtual void ToBinFile( CDevice device, string filename)
	{
		// make sure the configurtion is up to date
		prepare( device);
		// create writer, closed when done or on an error
		using( BinaryWriter writer = new BinaryWriter( File.Open( filename, FileMode.Create)))
		{
			// save to file
			writer.Write( m_db.serialize ());
		}
	}

	/// <summary>save the current configuration to DSQ file</summary>
	/// <param name="device">device</param>
	/// <param name="filename">output DSQ file</param>
	public virtual void ToDsqFile( CDevice device, string filename)
	{
		CFilter filter;
		StreamWriter file;
		CRequest request = null;
		// ____________________
		filter = null;
		file = null;
		// make sure the configurtion is up to date
		prepare( device);
		// build up request
		request = CDeviceWriter.Config(
			COMPRESSION.RLE, 
			m_db.serialize());
		if( request == null)
		{
			// error
		}
		else
		{
			// get chain
			filter = request.Filter;
			// open file, closed when done or on an error
			using( file = new StreamWriter( filename))
			{
				// while there is command
				while( filter != null)
				{
					// record buffer
					file.WriteLine( filter.SendBuffer);
					// goto next
					filter = filter.Next;
				}
			}
		}
	}

	/// <summary>save the current configuration to LNB file</summary>
	/// <param name="device">device</param>
	/// <param name="filename">output LNB file</param>
	public virtual void ToLnbFile( CDevice device, string filename)
	{
		string tmp;
		CParser parser = null;
		// get a temporary name
		tmp = Program.CreateTempFile();
		if( tmp == null)
		{
			// error
		}
		else
		{
			// export to tmp folder
			ToTxtFile( device, tmp);
			parser = new CParser( tmp);
			// delete tmp .dat
			Program.DeleteTempFile( tmp);
			// The parser's indexer by extension gives the generated file name, relative to
			// parser.Folder.
			tmp = parser [CFileDialog.EXT.LNB];
			if( tmp == null)
			{
				// error
			}
			else
			{
				// An existing target file is overwritten.
				File.Copy( parser.Folder + tmp, filename, true);
			}
		}
	}

	/// <summary>Generate DSQ Request for device based of current configuration & specified name</summary>
	/// <remarks>Configuration is supposed to be made beforehand</remarks>
	/// <param name="device">UCI device</param>
	/// <param name="name">name of the configuration</param>
	/// <return>resulting request</return>
	public virtual CRequest ToDsq(
		CDevice device, string name)
	{
		CRequest request = null;
		// ____________________
		// make sure the configurtion is up to date
		prepare( device);
		// The name is set after prepare, so it is the one that gets serialized; values over 12
		// characters leave the old name.
		Name = name;
		request = CDeviceWriter.Config(
			COMPRESSION.RLE, 
			m_db.serialize());
		return request;
	}
	
	public CDevConfig.INPUT getInput( CDevice dev)
	{
		// The input map in the database is compared against the device's quattro and wideband
		// templates.
		int[] input = null;
		// ________________________________________
		input = m_db.odu_ports;
		
		// check for quattro option
		if( dev.Quattro != null)
		{
			bool isA = true;
			bool isB = true;
			// __________________
			for( int i = 0; i < input.Length; i++)
			{
				if( dev.Quattro.Map [i] != input [i])
				{
					// A mismatch in the first half rules out A, one in the second half rules out
					// B; both halves matching gives ABCD.
					if( i < input.Length / 2)
					{
						isA = false;
					}
					else
					{
						isB = false;
					}
				}
			}
			if( isA && isB)
			{
				return CDevConfig.INPUT.QUATTRO_ABCD;
			}
			if( isA)
			{
				// The sat_cd flag moves a match from A/B to C/D.
				return (m_db.odu_boot_sat_cd) ? CDevConfig.INPUT.QUATTRO_C : CDevConfig.INPUT.QUATTRO_A;
			}
			if( isB)
			{
				return (m_db.odu_boot_sat_cd) ? CDevConfig.INPUT.QUATTRO_D : CDevConfig.INPUT.QUATTRO_B;
			}			
		}
		
		// check for wideband option
		if( dev.Wideband != null)
		{
			bool isAB = true;
			bool isCD = true;
			for( int i = 0; i < input.Length; i++)
			{
				if( dev.Wideband.Map [i] != input [i])
				{
					if( i < input.Length / 2)
					{
						isAB = false;
					}
					else
					{
						isCD = false;
					}
				}
			}
			// A match on either half is enough for wideband; sat_cd picks CD over AB.
			if( isAB || isCD)
			{
				return (m_db.odu_boot_sat_cd) ? CDevConfig.INPUT.WIDEBAND_CD : CDevConfig.INPUT.WIDEBAND_AB;
			}
		}
		// otherwise cannot parse
		return CDevConfig.INPUT.UNKNOWN;
	}
	
	/// <summary>get the current configuration as Memory int array</summary>
	/// <return>database as int array</return>
	public virtual int[] ToArray( )
	{
		return (int[])m_db;
	}
	
	/// <summary>compare the current configuration with a reference database</summary>
	/// <param name="device">device</param>
	/// <param name="refDB">reference database</param>
	/// <return>compare result</return>
	[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
	public virtual bool compare(
		CDevice device,
		int[] refDB)
	{
		prepare( device);
		// compare them
		return CIntArray.Compare( refDB, (int[])m_db);
	}

	/// <summary>update the database from the current device configuration</summary>
	/// <param name="dev">device</param>
	private void prepare( CDevice dev)
	{
		DB_DEV_Config config;
		CDevChannel channel = null;
		CDevChannel.Config cfg = null;
		int index;
		// ____________________
		config = null;
		channel = dev.Channel;
		// The current channel config decides the ignore flag and remap mask; with none, 494/607 is
		// not ignored and no mask is written.
		cfg = dev.CurrentChannelConfig;
		
		// test all modes and select
		m_db.odu_ver = dev.RuntimeCfg;
		m_db.odu_boot_legacy_mode = dev.Config.Legacy; // true if legacy allowed
		m_db.odu_boot_diseqc_mask = dev.DiseqcMask;
		m_db.odu_boot_output_mask = dev.OutputMask;
		m_db.odu_stblo = dev.Range.Lo;
		// if dynamic configuration
		m_db.odu_boot_ignore_494_607 = ((cfg != null) && (cfg.mode != CDevChannel.MODE.DYNAMIC));
		// The mask is cleared first so it stays zero unless remap is on and a config exists.
		m_db.odu_css_mask = 0;
		m_db.dlnb_db_up_allowed = dev.Config.Dlnb;
		m_db.odu_boot_dac_atten = (dev.DacAttenuation == null) ? 0 : dev.DacAttenuation.get();
		m_db.power_threshold = (dev.PowerThreshold == null) ? 0 : dev.PowerThreshold.get();
		if( dev.Config.Remap)
		{
			if( cfg != null)
			{
				m_db.odu_css_mask = (int)cfg.map;
			}
		}
		// if xact, export option
		if( dev.Config.Input != CDevConfig.INPUT.UNKNOWN)
		{
			 if( ((int)dev.Config.Input & CDevConfig.MASK_WIDEBAND) != 0)
			 {
				 Program.ApplyInput( m_db, dev.Config.Input, dev.Wideband);
			 }
			 else
			 {
				 Program.ApplyInput( m_db, dev.Config.Input, dev.Quattro);
			 }
		}
		// clear CSS and BR band list
		m_db.odu_css_default = 0;
		m_db.odu_css_50494 = 0;
		m_db.odu_css_50607 = 0;
		for( index = 0; index < channel.Align.cfg.Length; index++)
		{
			m_db.set_odu_align (index, 0);
		}
		for( index = 0; index < channel.Dynamic.cfg.Length; index++)
		{
			m_db.set_odu_ubx (index, 0);
		}
		for( index = 0; index < channel.Fixed.cfg.Length; index++)
		{
			m_db.set_odu_freqx (index, 0);
		}
		// ________________________________________
		// generic bands
		bool keep_align_band = false;
		// for ALIGN bands
		for( index = 0; index < channel.Align.cfg.Length; index++)
		{
			config = channel.Align.cfg[index];
			if( config.Available)
			{
				// keep track of setup
				keep_align_band = true;
				// setup flag
				m_db.set_odu_css_default( index, m_db.odu_boot_persistent_css);
				// setup values from stored config
		        m_db.set_odu_align_freq( index, config.Frequency);
		        m_db.set_odu_align_agc_value( index, config._AGC);
		        m_db.set_odu_align_bandwidth( index, config.Bandwidth);
				// The range indexer maps the transponder frequency to a low or high band for the
				// fixed entry.
				BAND Band = dev.Range [config.Transponder];
				m_db.set_odu_freqx( index, 
	              	config.Position, 
	              	config.Polarization, 
	              	Band,
	              	config.Transponder);
			}
		}			
		// ________________________________________
		// dynamic stacking bands
		bool enabled50494_ok;
		bool enabled50607_ok;
		bool keep_dynamic_band = false;
		for( index = 0; index < channel.Dynamic.cfg.Length; index++)
		{
			config = channel.Dynamic.cfg[index];
			// if dynamic configuration
			if( config.Available
			&& (dev.Config.Mode == CDevChannel.MODE.DYNAMIC)
			)
			{
				keep_dynamic_band = true;
				enabled50494_ok = (((byte)config._Standard & (byte)STANDARD.EN50494)
											== (byte)STANDARD.EN50494);
				m_db.set_odu_css_50494( index, enabled50494_ok);
				enabled50607_ok = (((byte)config._Standard & (byte)STANDARD.EN50607)
											== (byte)STANDARD.EN50607);
				m_db.set_odu_css_50607( index, enabled50607_ok);
		        m_db.set_odu_ubx_freq( index, config.Frequency);
		        m_db.set_odu_ubx_group( index, config.Group);
		        m_db.set_odu_ubx_bandwidth( index, config.Bandwidth);
		        m_db.set_odu_ubx_pin( index, config.Pin);
		        m_db.set_odu_align_agc_value( index, config._AGC);
			}			
		}
		// ________________________________________
		// generic cubit bands
		bool keep_fixed_band = false;
		// Fixed bands run after dynamic ones and overwrite the shared user-band slots of the same
		// index, with the pin forced to 0.
		for( index = 0; index < channel.Fixed.cfg.Length; index++)
		{
			config = channel.Fixed.cfg[index];
			if( config.Available
			)
			{
				keep_fixed_band = true;
				m_db.set_odu_css_default( index, true);
		        m_db.set_odu_ubx_freq( index, config.Frequency);
		        m_db.set_odu_ubx_group( index, config.Group);
		        m_db.set_odu_ubx_bandwidth( index, config.Bandwidth);
		        m_db.set_odu_ubx_pin( index, 0);
				m_db.set_odu_align_agc_value( index, config._AGC);
				BAND Band = dev.Range [config.Transponder];
				m_db.set_odu_freqx( index, 
	              	config.Position, 
	              	config.Polarization, 
	              	Band,
	              	config.Transponder);
			}				
		}
		// set flag for DONT BOOT ON ALIGNMENT
		// if fixed transposer is available, but no alignment band is written, means that ODU should boot on fixed configuration => flag used
		m_db.odu_boot_fixed_css = (keep_fixed_band && ( ! keep_align_band));
	}
}
