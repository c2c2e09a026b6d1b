using System;
using System.Collections.Generic;

partial class CConfigFile
{
	/// <summary>
	/// Reads a configuration in the form CDBLornerex.ToTxtFile writes back into its words; null
	/// when the file cannot be read or a value does not parse. Keys written only for some OS may
	/// be missing and then read as 0 / no.
	/// </summary>
	private int[] read(string fileName)
	{
		CIniFile ini = new CIniFile(fileName);
		CDbLornerexInternal db = new CDbLornerexInternal();
		int[] words = null;
		Dictionary<string, string> s = null;
		string[] v = null;
		try {
			db.load(new byte[CDbLornerexInternal.SIZE]);
			db.odu_ver = Program.ToUInt32(Array.ConvertAll(list(ini["[ODU_VER]"]["version"]), byte.Parse));
			db.odu_name = Array.ConvertAll(ini["[ODU_NAME]"]["name"].Trim('"').ToCharArray(), c => (sbyte)c);
			s = ini["[ODU_LO]"];
			db.odu_stblo = lo(s["stb"]);
			db.set_odu_inlo(POSITION.A, lo(s["input_a"]));
			db.set_odu_inlo(POSITION.B, lo(s["input_b"]));
			s = ini["[ODU_BOOT]"];
			db.odu_boot_fixed_css = yes(s, "fixed_css");
			db.odu_boot_persistent_css = yes(s, "persistent_css");
			db.odu_boot_ignore_494_607 = yes(s, "ignore_494_607");
			db.odu_boot_legacy_mode = yes(s, "legacy_mode");
			db.odu_boot_diseqc_mask = number(s, "diseqc_mask");
			db.odu_boot_output_mask = number(s, "output_mask");
			db.odu_boot_hsamp_input = yes(s, "hsamp_input");
			db.odu_boot_hsamp_output = yes(s, "hsamp_output");
			db.odu_boot_agc_freeze_universal = yes(s, "agc_freeze_universal");
			db.odu_boot_agc_freeze_css = yes(s, "agc_freeze_css");
			db.odu_boot_dac_atten = number(s, "dac_atten");
			db.odu_boot_bs_not_cs = yes(s, "bs_not_cs");
			db.power_threshold = number(s, "power_threshold");
			db.odu_boot_sat_cd = yes(s, "sat_cd");
			db.dlnb_db_up_allowed = yes(s, "dlnb_db_up_allowed");
			db.bypass_out_filter = yes(s, "bypass_out_filter");
			db.odu_boot_sat_group = number(s, "sat_group");
			db.odu_boot_sat_single_band = yes(s, "sat_single_band");
			int agc = number(s, "agc_input");
			s = ini["[ODU_MASK]"];
			db.odu_css_default = mask(s["default"]);
			db.odu_css_50494 = mask(s["50494"]);
			db.odu_css_50607 = mask(s["50607"]);
			db.odu_css_mask = s.ContainsKey("css_map_607") ? mask(s["css_map_607"]) : 0;
			db.odu_ports = Array.ConvertAll(list(ini["[ODU_BAND]"]["map"]), int.Parse);
			// freq, group, bandwidth, pin, agc; the group goes first since a bandwidth flag can
			// land in it, and a written agc of 0 is the variable one
			foreach (KeyValuePair<string, string> ub in entries(ini["[ODU_UB_CSS]"])) {
				int i = index(ub.Key);
				v = list(ub.Value);
				db.set_odu_ubx_freq(i, int.Parse(v[0]));
				db.set_odu_ubx_group(i, int.Parse(v[1]));
				db.set_odu_ubx_bandwidth(i, int.Parse(v[2]));
				db.set_odu_ubx_pin(i, int.Parse(v[3]));
				if (int.Parse(v[4]) != 0)
					db.set_odu_align_agc_value(i, int.Parse(v[4]) / 512 + 1024);
			}
			// freq, agc, bandwidth
			foreach (KeyValuePair<string, string> ub in entries(ini["[ODU_UB_ALIGN]"])) {
				int i = index(ub.Key);
				v = list(ub.Value);
				db.set_odu_align_freq(i, int.Parse(v[0]));
				db.set_odu_align_agc_value(i, int.Parse(v[1]));
				db.set_odu_align_bandwidth(i, int.Parse(v[2]));
			}
			// position, transponder, polarization; the band follows from the transponder
			foreach (KeyValuePair<string, string> fr in entries(ini["[ODU_FIXED_FREQ]"])) {
				v = list(fr.Value);
				db.set_odu_freqx(index(fr.Key), (POSITION)Enum.Parse(typeof(POSITION), v[0]),
					(v[2] == "H") ? POLARIZATION.HORIZONTAL : POLARIZATION.VERTICAL, CBand.Ku()[int.Parse(v[1])], int.Parse(v[1]));
			}
			words = db;
			// the agc has no setter: upper half of word 12
			words[12] = (words[12] & 0xFFFF) | (agc << 16);
		} catch (Exception) {
			words = null;
		}
		ini.close();
		return words;
	}

	/* the value split at commas */
	static string[] list(string value)
	{
		string[] v = value.Split(',');
		for (int i = 0; i < v.Length; i++) v[i] = v[i].Trim();
		return v;
	}

	static LO lo(string value)
	{
		string[] v = list(value);
		return new LO(int.Parse(v[0]), int.Parse(v[1]));
	}

	static bool yes(Dictionary<string, string> s, string key)
	{
		return s.ContainsKey(key) && list(s[key])[0] == "yes";
	}

	/* decimal, or hexadecimal after 0x */
	static int number(Dictionary<string, string> s, string key)
	{
		string v = s.ContainsKey(key) ? list(s[key])[0] : "0";
		return v.StartsWith("0x") ? Convert.ToInt32(v.Substring(2), 16) : int.Parse(v);
	}

	/* "1,2,4-6" gives 0x3B; "0" gives 0 (the form Program.MaskToRanges writes) */
	static int mask(string value)
	{
		int m = 0;
		foreach (string r in list(value)) {
			string[] b = r.Split('-');
			for (int n = int.Parse(b[0]); n >= 1 && n <= int.Parse(b[b.Length - 1]); n++)
				m |= 1 << (n - 1);
		}
		return m;
	}

	/* UB1 or FREQ1 is entry 0 */
	static int index(string key)
	{
		return int.Parse(key.TrimStart('U', 'B', 'F', 'R', 'E', 'Q')) - 1;
	}

	static Dictionary<string, string> entries(Dictionary<string, string> section)
	{
		return section ?? new Dictionary<string, string>();
	}
}
