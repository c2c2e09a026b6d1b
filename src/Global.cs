/// <summary>
/// Holds the shared state for one script run and is handed to every node. It carries the variable
/// table seeded with built-in $ variables at 0, the random source, base path, log writer and flags,
/// the Pic and Version objects, two configuration arrays and the Exit flag.
/// </summary>
public class Global
{
	public Global(CPic pic, CVersion version)
	{
		Pic = pic;
		Version = version;
		Dict = new System.Collections.Generic.Dictionary<string,int>();
		// Seeding these keys lets scripts read them before any command sets them, without
		// Param.value reporting a missing key.
		Dict["$random"]    = 0;
		Dict["$test"]      = 0;
		Dict["$pic"]       = 0;
		Dict["$errno"]     = 0;
		Dict["$return"]    = 0;
		Rand               = new System.Random();
		Path               = "";
		File               = "";
		StreamWriter       = null;
		Print              = false;
		Timestamp          = false;
		Probe              = null;
		EN50494            = new DB_DEV_Config [CUnicableI.USERBAND];
		EN50607            = new DB_DEV_Config [CUnicableII.USERBAND];
		Exit               = false; 
	}
	
	public CPic                               Pic;
	public CVersion                           Version;
	public System.Collections.Generic.Dictionary<string, int> Dict;
	public System.Random                      Rand;
	public string                             Path;
	public string                             File;
	public System.IO.StreamWriter             StreamWriter;
	public bool                               Print;
	public bool                               Timestamp;
	
	public CVersion.Probe                     Probe;
	public DB_DEV_Config[]                    EN50494;
	public DB_DEV_Config[]                    EN50607;
	
	public bool                               Exit;
}
