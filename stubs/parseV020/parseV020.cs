// Stand-in for parseV020.exe, the outside converter CParser starts on a configuration .txt: it
// writes <name>.bin and <name>.dsq into the "output" folder of the working directory, through the
// program's own loader (CLoader, CVersion) and writers (CDBLornerex). A program of its own, built
// beside PRIRIRO.exe (PRIRIRO.csproj builds it; the program starts it from its working directory).
using System.IO;

static class CParseV020
{
	// 1 when the file is no configuration of a catalogue device: nothing is written
	static int Main(string[] args)
	{
		byte[] cfg = new CLoader().load_txt(args[0]);
		CVersion.Probe probe = new CVersion().load(cfg);
		if (probe == null || probe.Devices.Length != 1)
			return 1;
		string name = Path.Combine("output", Path.GetFileNameWithoutExtension(args[0]));
		Directory.CreateDirectory("output");
		new CDBLornerex(cfg).ToBinFile(probe.Devices[0], name + ".bin");
		new CDBLornerex(cfg).ToDsqFile(probe.Devices[0], name + ".dsq");
		return 0;
	}
}
