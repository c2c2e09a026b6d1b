/*
 * Identifies which known device is attached to a programmer, or which one a saved configuration
 * image describes, and builds update packages from such images. probe asks the device for firmware
 * version, configuration version, friendly name and output port, falls back to reads of the
 * configuration area, and records the evidence in a marker array whose indices follow m_devices;
 * findBestDevices turns the markers into candidates. The load overloads take a whole configuration
 * image from the device, a byte array or a file instead.
 */
using System;
using System.Resources;

public partial class CVersion
{
	public class Probe
	{
		public bool Answer;
		public uint Firmware;
		public uint Configuration;
		public string FriendlyName;
		public CDevice[] Devices;
		public OS Os;
		public int Group;

		public Probe() {
			Answer = false;
			Firmware = 0;
			Configuration = 0;
			Devices = null;
			Os = OS.UNKNOWN;
		}
	}

	ResourceManager m_resources;
	ResourceManager m_oem;
	CDevice[] m_devices;
	int m_count;
	CLoader m_loader;

	/// <summary>
	/// Copies the non-null entries of m_devices, in order, into an array of m_count slots.
	/// </summary>
	public CDevice[] Devices {
		get {
			int idx, count;
			CDevice[] dev = null;
			CDevice[] ret = null;
			dev = new CDevice[m_count];

			idx = 0; count = 0;
			for (idx = 0; idx < m_devices.Length; idx++) {
				if (m_devices[idx] != null) {
					dev[count++] = m_devices[idx];
				}
			}

			ret = dev;
			return ret;

		}
	}

	/// <summary>
	/// Each query first tries its dedicated frame and, on failure, reads the matching bytes of the
	/// configuration area into cfg instead. cfg keeps filling across steps, so every CDBLornerex
	/// built from it sees the fields read so far.
	/// </summary>
	public Probe probe(CPic pic, CProgress.CAtom progress) {
		Probe res = null;
		int step = 0;
		uint[] marker = null;

		res = new Probe(); step = 0;
		byte[] cfg = new byte[CDBLornerex.Size];

		CDeviceReader.Params p = new CDeviceReader.Params();

		CProgress.CAtom.setStep(progress, null, step++);

		// An unpowered programmer yields a Probe with Answer false and Devices still null, unlike
		// the empty array returned when nothing answers.
		if (false == pic.DevicePowered) {
			CPopUp.warn("The programmer does not seem to be properly powered\nPlease check the power supply");
			return res;
		}

		marker = init_marker();

		/* step */
		CProgress.CAtom.setStep(progress, null, step++);
		CFrameGetSwVersion fm = new CFrameGetSwVersion();
		if (0 ==
			 fm.onAnswer(pic.send_frame(fm))) {
			res.Answer = true;
			res.Firmware = fm.Version;
		}
		// Runs even when the frame failed, with firmware 0.
		setMarkers_firmware(marker, res.Firmware);

		/* step */
		CProgress.CAtom.setStep(progress, null, step++);
		CFrameGetCfgVersion cf = new CFrameGetCfgVersion();
		if (0 ==
			 cf.onAnswer(pic.send_frame(cf))) {
			res.Answer = true;
			res.Configuration = cf.Version;
			setMarkers_version(marker, res.Configuration);
		} else {
			// The 4 bytes read from offset 0 land at the same offset in cfg, so CDBLornerex reads
			// the version from a mostly zero buffer.
			byte[] version = CDeviceReader.Config(pic, 0x00, 4, p); 
			if (version != null) {
				res.Answer = true;
				CContainer.Copy(version, cfg, 0); /* from buffer */
				CDBLornerex db = new CDBLornerex(cfg);
				if (db != null) {
					res.Configuration = db.Version;
					setMarkers_version(marker, res.Configuration);
				}
			}
		}

		/* step */
		CProgress.CAtom.setStep(progress, null, step++);
		CFrameFriendlyName fr = new CFrameFriendlyName();
		if (0 ==
			 fr.onAnswer(pic.send_frame(fr))) {
			res.Answer = true;
			res.FriendlyName = fr.Ascii;
			setMarkers_name(marker, res.FriendlyName);
		} else {
			byte[] name = CDeviceReader.Config(pic, 0x04, 12, p);
			if (name != null) {
				res.Answer = true;
				CContainer.Copy(name, cfg, 0x04); /* from buffer */
				CDBLornerex db = new CDBLornerex(cfg);
				if (db != null) {
					res.FriendlyName = db.Name;
					setMarkers_name(marker, res.FriendlyName);
				}
			}
		}

		CProgress.CAtom.setStep(progress, null, step++);
		CFrameGetOutputPort op = new CFrameGetOutputPort();
		if (0 ==
			 op.onAnswer(pic.send_frame(op))) {
			res.Answer = true;
			// Group is a one-bit mask of the port, e.g. port 2 gives 4.
			res.Group = (1 << op.Port);
		}

		/* step */
		CProgress.CAtom.setStep(progress, null, step++);

		bool single = false;
		if (res.Answer) {
			res.Devices = findBestDevices(marker);
			single = (1 == res.Devices.Length);
		}

		// The port area at 0x20 is read only when nothing answered or the candidates are not down
		// to exactly one.
		if (false == single) {
			byte[] ports = CDeviceReader.Config(pic, 0x20, 4, p);
			if (ports != null) {
				res.Answer = true;
				CContainer.Copy(ports, cfg, 0x20);
				setMarkers_ports(marker, new CDBLornerex(cfg));
			}
		}

		/* step */
		CProgress.CAtom.setStep(progress, null, step++);
		if (false == res.Answer) {
			res.Devices = new CDevice[0];
			return res;
		}

		byte os = 0; res.Devices = findBestDevices(marker);

		// Each candidate gets the live firmware and configuration and their OS values are ORed; Os
		// keeps the last candidate's value unless the OR lacks exactly one bit, as with ENTROPIC
		// and BROADCOM giving 0x03, or no candidates giving 0.
		for (int idx = 0; idx < res.Devices.Length; idx++) {
			res.Devices[idx].RuntimeFw = res.Firmware;
			res.Devices[idx].RuntimeCfg = res.Configuration;
			res.Os = (OS)res.Devices[idx].Os;
			os |= (byte)res.Os;
		}

		if (Program.CountBits(os) != 1) {
			res.Os = OS.UNKNOWN;
		}
		return res;

	}

	/* Dump Lornerex Configuration Area */
	public byte[] dump(CPic pic, CProgress.CAtom progress) {
		CDeviceReader.Params p = new CDeviceReader.Params();
		p.Progress = progress;

		if (false == pic.DevicePowered) {
			CPopUp.warn("The programmer does not seem to be properly powered\nPlease check the power supply");
			return null;
		}
		return CDeviceReader.Config(pic, 0x00, CDBLornerex.Size, p);
	}

	public Probe load(byte[] db) {
		return load(db, init_marker());
	}

	public Probe load(CPic pic, CProgress.CAtom progress) {
		Probe p = null;
		byte[] cfg = null;
		CFrameGetSwVersion fm = null;
		CFrameGetOutputPort op = null;
		uint firmware = 0;
		uint[] marker = null;

		// Only a full-size image is accepted; the firmware still comes from its own frame and
		// stays 0 if that fails.
		cfg = dump(pic, progress);
		if (cfg == null || cfg.Length != CDBLornerex.Size)
			return null;

		marker = init_marker();
		fm = new CFrameGetSwVersion();
		if (0 == fm.onAnswer(pic.send_frame(fm))) {
			firmware = fm.Version;
		}
		setMarkers_firmware(marker, firmware);
		p = load(cfg, marker);
		if (p != null) {
			p.Answer = true;
			p.Firmware = firmware;
			op = new CFrameGetOutputPort();
			if (0 == op.onAnswer(pic.send_frame(op))) {
				p.Group = (1 << op.Port);
			}
		}
		return p;
	}

	public Probe load(string filename) {
		if (null == filename)
			return null;

		Probe p = null;
		// The extension picks the loader; any other ending returns null.
		if (filename.EndsWith(".txt")) {
			p = load(m_loader.load_txt(filename));
		} else if (filename.EndsWith(".bin")) {
			p =  load(m_loader.load_bin(filename));
		} else if (filename.EndsWith(".dsq")) {
			p = load(m_loader.load_dsq(filename));
		}
		return p;
	}

	public void generateUpdate(string path) {
		Update u = null;
		CSerializer tmp = null;
		CDBLornerex db = null;
		CContainer serializer = new CContainer(0);
		CParser p;
		string folder = null;
		System.IO.DirectoryInfo tmp_dir = null;
		System.IO.BinaryWriter writer = null;

		byte[] buffer = null;

		System.IO.FileInfo[] TxtFiles = null;
		System.IO.DirectoryInfo dir = null;
		System.IO.FileInfo info = null;

		try {
			dir = new System.IO.DirectoryInfo(path);

			if (!dir.Exists)
				return;

			// Nothing happens unless path exists and the OEM resources name an update folder.
			if ((folder =  (string) m_oem.GetObject("UPDATE_FOLDER")) == null)
				return;

			u = new Update();

			path += "\\"+folder;
			tmp_dir = new System.IO.DirectoryInfo(path);
			// An earlier update folder is deleted with its contents so only this run's images end
			// up in it.
			if (tmp_dir.Exists) {
				tmp_dir.Delete(true);
			}
			dir.CreateSubdirectory(folder);

			TxtFiles = dir.GetFiles("*.txt");
			for (int i = 0; i < TxtFiles.Length; i++) {
				info = TxtFiles[i];
				// Each .txt descriptor names a .bin image; the one Update object has its fields
				// overwritten and is serialized again for each image.
				p = new CParser(info.FullName);
				u.File = p[CFileDialog.EXT.BIN];
				if (null == u.File)
					continue;
				buffer = m_loader.load_bin(p.Folder+u.File);
				// Images that are not exactly CDBLornerex.Size long are skipped.
				if (buffer.Length != CDBLornerex.Size)
					continue;
				db = new CDBLornerex(buffer);
				if (null == db)
					continue;
				u.CRC32 = db.CRC32;
				u.Version = db.Version;
				u.Name = db.Name;
				serializer.PushBack(u.serialize());
				System.IO.File.Copy(p.Folder+u.File, path+"\\"+u.File);
			}
			// cfg.bin holds the CCrc32 value of the serialized records, their byte length, then
			// the records.
			tmp = new CSerializer();
			tmp.put(CCrc32.compute(serializer));
			tmp.put((uint)serializer.Length);
			tmp.append(serializer);
			writer = new System.IO.BinaryWriter(System.IO.File.Open(path+"\\"+"cfg.bin", System.IO.FileMode.Create));
			try {
				writer.Write(tmp);
			}
			finally {
				writer.Close();
			}
		}
		catch (Exception) {
			CPopUp.warn("Operation failed");
		}
	}

	/* retrieve an Lornerex device by item */
	[System.Runtime.CompilerServices.IndexerName("Device")]
	CDevice this[int item] {
		// Linear search by Item; with duplicate Items the first non-null match wins, and no match
		// gives null.
		get {
			for (int idx = 0; idx < m_devices.Length; idx++) {
				if ((null != m_devices[idx])
				   && m_devices[idx].Item == item) {
					return m_devices[idx];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Each probe or load gets its own zeroed marker array, so evidence never carries over between
	/// runs.
	/// </summary>
	uint[] init_marker() {
		uint[] marker = new uint[55];
		return marker;
	}

	/// <summary>
	/// ORs one of two bits into each known device's marker depending on whether the configuration
	/// reports a nonzero input for it; bits are never cleared, and marker needs at least as many
	/// entries as m_devices.
	/// </summary>
	void setMarkers_ports(uint[] marker, CDBLornerex db) {
		int idx = 0;
		for (idx = 0; idx < m_devices.Length; idx++) {
			if (m_devices[idx] != null) {
				if (0 != db.getInput(m_devices[idx])) {
					marker[idx] |= 0x00000100;
				} else {
					marker[idx] |= 0x80000000;
				}
			}
		}
	}
}
