/*
 * Defines device-describing enums and CDevice, a record of one device's configuration-area,
 * firmware and user settings, plus static lookups over the device table from DB.GetDevices. OS
 * values are single bits, so a device's Os and a lookup mask can each combine several and are
 * tested with AND. from(os, version) prefers devices whose Standard equals version, then those
 * with Standard 0, then any device of the OS.
 */
using System;
using System.Collections;

/// <summary>
/// Each value is a distinct bit, which lets CVersion OR device OS values and detect a mix.
/// </summary>
public enum OS { ENTROPIC = 0x01, BROADCOM = 0x02, SELLADOR = 0x04, UNKNOWN = 0x08};
public enum TYPE { TERRESTRIAL = 0, CABLE = 1, ATSC = 2, BLINDSCAN = 3, SATELLITE = 4, DVB_S2 = 5, DTMB = 6, ISDB_T = 7, DVB_T2  = 8, LORNEREX = 9, ATSC30 = 10, DVB_C2 = 11, T3_T4_C2 = 12};
public enum SPECIFY { STD_ADAPTER = 0, KIT_ADAPTER = 1};
public enum PACKAGE { BGA = 0, QFP = 1, QFN = 2, DFN = 3, VQFP = 4};

public class CDevice
{
	/* Lornerex Configuration Area Reference */
	public uint Item { get; set; }
	public uint SiliconRef { get; set; }
	public uint ConfigSlope { get; set; }
	public uint ConfigVersion { get; set; }
	public uint Resolution { get; set; }

	public string Name { get; set; }
	public uint Standard { get; set; }
	public SPECIFY Specify { get; set; }
	public TYPE Type { get; set; }
	public PACKAGE Package { get; set; }
	public uint IfMax { get; set; }
	public uint IfMin { get; set; }
	public uint AC1Max { get; set; }
	public uint AC2Max { get; set; }
	public uint TraceCtrlMin { get; set; }
	public uint TraceCtrlMax { get; set; }
	public uint Capabilities { get; set; }
	public uint Input { get; set; }

	/* Broadcom Firmware and Configuration */
	public uint FwSlope { get; set; }
	public uint FwVersion { get; set; }
	public uint FwContainer { get; set; }
	public uint NvmOffset { get; set; }
	public uint Density { get; set; }

	/* Entropic Specific Firmware and Configuration */
	public uint SjtagAddr { get; set; }
	public uint SpidAddr { get; set; }
	public uint IpDllEclkAddr { get; set; }
	public uint IpTagAddr { get; set; }
	public uint IpRsvAddr { get; set; }
	public uint BootAddr { get; set; }
	public uint FwStartAddr { get; set; }
	public uint FwEndAddr { get; set; }
	public uint TrimEclk { get; set; }
	public uint TrimSpi { get; set; }
	public uint RecoveryBoot { get; set; }
	public uint VccInit { get; set; }
	public uint TagMajor { get; set; }
	public uint TagMinor { get; set; }

	/* User Definable Operational Settings */
	public uint UserData0 { get; set; }
	public uint UserData1 { get; set; }
	public uint UserData2 { get; set; }
	public uint UserData3 { get; set; }
	public uint UserData4 { get; set; }
	public uint UserData5 { get; set; }
	public uint UserData6 { get; set; }
	public uint UserData7 { get; set; }
	public uint UserData8 { get; set; }
	public uint UserData9 { get; set; }
	public uint UserData10 { get; set; }
	public uint UserData11 { get; set; }

	/* Reserved Section 0x0080 -> 0xF000 */

	/* Northsea Specific Firmware Configuration */
	public uint InitScript { get; set; }
	public uint SmiFreq { get; set; }
	public uint I2cFreq { get; set; }
	public uint FwImage { get; set; }
	public uint BurstScript { get; set; }
	public uint BurstOffset { get; set; }
	public uint BurstScriptLen { get; set; }
	public uint ExtClk { get; set; }
	public uint ExtClock { get; set; }
	public uint FirstLevelTrain { get; set; }
	public uint FinalizeTrain { get; set; }
	public uint ByteAlignment { get; set; }
	public uint RegulatorMode { get; set; }
	public uint ClockSettle { get; set; }
	public uint I2cFreqHi { get; set; }
	public uint NotchFilter { get; set; }
	public uint AgcMaxGainAddr { get; set; }
	public uint I2cBuffSize { get; set; }
	public uint ExtraIfOFfset { get; set; }

	/// <summary>
	/// Holds OS bits; the lookups match a device when any of its bits is in the requested mask.
	/// </summary>
	public uint Os { get; set; }
	/// <summary>
	/// Filled by CVersion.probe with the firmware and configuration versions read from the live
	/// device.
	/// </summary>
	public uint RuntimeFw { get; set; }
	public uint RuntimeCfg { get; set; }

	public static CDevice[] from(uint os, uint version)
	{
		CDevice[] tmp = DB.GetDevices();
		ArrayList arr = null;
		CDevice[] dev = null;
		int idx;

		// A missing device table gives null, as does finding nothing in any tier.
		if (tmp == null) {
			return null;
		}

		arr = new ArrayList();

		for ( idx = 0; idx < tmp.Length; idx++) {
			if ((tmp[idx].Os & os) != 0 && tmp[idx].Standard == version) {
				arr.Add(tmp[idx]);
			}
		}
	
		// With os 0x03 and version 5, ENTROPIC or BROADCOM devices with Standard 5 are returned;
		// only if there are none does the Standard 0 tier run.
		idx = arr.Count;

		if (idx > 0) {
			dev = new CDevice[idx];
			arr.CopyTo(dev);
			arr = null;
			return dev;
		}

		// arr is still empty here, because each tier returns as soon as it has found anything.
		for ( idx = 0; idx < tmp.Length; idx++) {
			if ((tmp[idx].Os & os) != 0 && tmp[idx].Standard == 0) {
				arr.Add(tmp[idx]);
			}
		}
	
		if ((idx = arr.Count) > 0) {
			dev = new CDevice[idx];
			arr.CopyTo(dev);
			arr = null;
			return dev;
		}

		for ( idx = 0; idx < tmp.Length; idx++) {
			if ((tmp[idx].Os & os) != 0) {
				arr.Add(tmp[idx]);
			}
		}
	
		if ((idx = arr.Count) > 0) {
			dev = new CDevice[idx];
			arr.CopyTo(dev);
			arr = null;
			return dev;
		}

		return null;
	}

	/// <summary>
	/// Same OS filter without the Standard tiers; returns null rather than an empty array when no
	/// device matches.
	/// </summary>
	public static CDevice[] from(uint os)
	{
		CDevice[] tmp = DB.GetDevices();
		ArrayList arr = null;
		CDevice[] dev = null;
		int idx;

		if (tmp == null) {
			return null;
		}

		arr = new ArrayList();

		for ( idx = 0; idx < tmp.Length; idx++) {
			if ((tmp[idx].Os & os) != 0) {
				arr.Add(tmp[idx]);
			}
		}
	
		if ((idx = arr.Count) > 0) {
			dev = new CDevice[idx];
			arr.CopyTo(dev);
			arr = null;
			return dev;
		}

		return null;
	}
}
