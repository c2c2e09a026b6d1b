using System.Drawing;
using System.Resources;

public partial class CVersion
{
	/// <summary>
	/// The device catalogue: one device of each family. Each gets its input templates, legacy
	/// output mask and pictures first, since its factory configuration is applied through them.
	/// </summary>
	public CVersion()
	{
		DeviceVector devices = new DeviceVector(0);

		m_resources = new ResourceManager("CVersion.Factory", typeof(CVersion).Assembly);
		m_oem = new ResourceManager("CVersion.Oem", typeof(CVersion).Assembly);
		m_loader = new CLoader();
		m_count = 0;

		// Single output.
		add(devices, new CDevSelnoviaLornerex(CDevice.TYPE.LNB, 5357, Program.ToUInt32(0, 0, 0, 1), config(5357)), 0, null);
		// Two outputs, the second one can be legacy.
		add(devices, new CDevEntropic(CDevice.TYPE.LNB, 0x141F, Program.ToUInt32(0, 0, 0, 12), config(0x141F)), 2, null);
		// Two outputs; the switch also takes a wideband LNB (one input per polarization).
		add(devices, new CDevBroadcom(CDevice.TYPE.SWITCH, 5200, Program.ToUInt32(0, 16, 0, 0), config(5200)), 2,
			new DevInput(LO.LO_10400(), new int[] { 0, 1, 0, 1, 2, 3, 2, 3 }));
		m_devices = devices;
	}

	/// <summary>
	/// The configuration version a device leaves the factory with: its item in the low 14 bits
	/// (Program.ModuleId), every byte non-zero (Program.IsValidVersion).
	/// </summary>
	static uint config(int item)
	{
		return Program.ToUInt32(1, 1, (byte)(item >> 8), (byte)item);
	}

	void add(DeviceVector devices, CDevice dev, int legacyMask, DevInput wideband)
	{
		dev.Quattro = new DevInput(LO.LO_9750_10600(), new int[] { 0, 1, 2, 3, 4, 5, 6, 7 });
		dev.Wideband = wideband;
		dev.SupportWideBand = (wideband != null);
		dev.LegacyMask = legacyMask;
		dev.Preview = picture(dev.ToString(), 200, 150);
		dev.Image = picture(dev.ToString(), 96, 72);
		dev.RuntimeDB = factory(dev);
		devices.PushBack(dev);
		m_count++;
	}

	static Image picture(string text, int width, int height)
	{
		Bitmap bmp = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bmp)) {
			g.Clear(Color.WhiteSmoke);
			g.DrawRectangle(Pens.DimGray, 0, 0, width - 1, height - 1);
			g.DrawString(text, SystemFonts.DefaultFont, Brushes.Black, 4, 4);
		}
		return bmp;
	}

	/* the factory configuration (.txt) is the resource named after the item */
	CDBLornerex factory(CDevice dev)
	{
		return new CDBLornerex(m_loader.load_db(m_resources.GetString(dev.Item.ToString())));
	}

	/// <summary>Text written after the version in the .txt export: the product it belongs to.</summary>
	public static string getDescription(uint version)
	{
		return Program.ProductName(Program.ModuleId(version));
	}

	/// <summary>
	/// A device may run newer or older firmware than it left the factory with, so only an equal
	/// firmware marks a match and a different one marks nothing.
	/// </summary>
	void setMarkers_firmware(uint[] marker, uint firmware)
	{
		for (int idx = 0; idx < m_devices.Length; idx++) {
			if (m_devices[idx] != null && firmware != 0 && m_devices[idx].ProdFw == firmware) {
				marker[idx] |= 0x00000100;
			}
		}
	}

	/// <summary>
	/// The item sits in the version (Program.ModuleId); a version with a zero byte tells nothing.
	/// </summary>
	void setMarkers_version(uint[] marker, uint version)
	{
		if (false == Program.IsValidVersion(version))
			return;
		for (int idx = 0; idx < m_devices.Length; idx++) {
			if (m_devices[idx] != null) {
				if (Program.ModuleId(version) == m_devices[idx].Item) {
					marker[idx] |= 0x00000100;
				} else {
					marker[idx] |= 0x80000000;
				}
			}
		}
	}

	/// <summary>
	/// The friendly name can be changed by the user, so only the factory name (the product name)
	/// marks a match and another one marks nothing.
	/// </summary>
	void setMarkers_name(uint[] marker, string name)
	{
		for (int idx = 0; idx < m_devices.Length; idx++) {
			if (m_devices[idx] != null && m_devices[idx].ToString() == name) {
				marker[idx] |= 0x00000100;
			}
		}
	}

	/// <summary>The devices with a match and no mismatch; empty when none.</summary>
	CDevice[] findBestDevices(uint[] marker)
	{
		DeviceVector best = new DeviceVector(0);
		for (int idx = 0; idx < m_devices.Length; idx++) {
			if (m_devices[idx] != null && (marker[idx] & 0x80000100) == 0x00000100) {
				best.PushBack(m_devices[idx]);
			}
		}
		return best;
	}

	/// <summary>
	/// Matches a configuration image (exactly CDBLornerex.Size bytes, else null) like probe does:
	/// version and name, then the input when that leaves zero or several devices. A single
	/// device found takes the image as its configuration.
	/// </summary>
	Probe load(byte[] db, uint[] marker)
	{
		Probe p = null;
		CDBLornerex cfg = null;

		if (db == null || db.Length != CDBLornerex.Size)
			return null;

		cfg = new CDBLornerex(db);
		p = new Probe();
		p.Configuration = cfg.Version;
		p.FriendlyName = cfg.Name;
		setMarkers_version(marker, p.Configuration);
		setMarkers_name(marker, p.FriendlyName);
		p.Devices = findBestDevices(marker);
		if (p.Devices.Length != 1) {
			setMarkers_ports(marker, cfg);
			p.Devices = findBestDevices(marker);
		}
		if (p.Devices.Length == 1) {
			p.Devices[0].RuntimeDB = cfg;
			p.Os = p.Devices[0].Os;
		}
		return p;
	}

	/// <summary>The probed device back on its factory configuration; null unless the probe found one device.</summary>
	public CDevice loadFactory(Probe probe)
	{
		CDevice dev = null;
		if (probe != null && probe.Devices != null && probe.Devices.Length == 1) {
			dev = probe.Devices[0];
			dev.RuntimeDB = factory(dev);
		}
		return dev;
	}
}
