/*
 * Shared enums, interfaces and delegate types. Several enums use spaced values: POLARIZATION uses
 * 0 and 2, POSITION steps by 4, and the nonzero OS values are distinct powers of two although the
 * enum has no Flags attribute.
 */
using System;

public enum BAND : byte
{
	LOW = 0,
	HIGH = 1
}

public interface CAgcCorrection
{
	decimal getPositiveTilt();
	decimal getNegativeTilt();
}

public interface CConsole
{
	void write(String str);
	void writeline(String str);
	void clear();
	void disconnect();
}

public enum COMPRESSION : int
{
	NONE = 0,
	RLE = 1,
	LZ = 2
}

public delegate void HelpTopicEventHandler(TOPIC topic);

public interface IFile
{
	int Position
	{
		get;
	}
	int Length
	{
		get;
	}
	Byte[] read();
	Byte[] readLine();
	void close();
}

public enum OS : byte
{
	UNKNOWN = 0,
	SELLADOR = 1,
	MXLLORNEREX = 2,
	ENTROPIC = 4,
	BROADCOM = 8
}

public enum POLARIZATION : byte
{
	VERTICAL = 0,
	HORIZONTAL = 2
}

public enum POSITION : byte
{
	A = 0,
	B = 4,
	C = 8,
	D = 12
}

delegate void ProgrammerDetectionEventHandler(Boolean detected);

public delegate void RequestEventHandler(Object sender, CRequest request);

public enum STANDARD : byte
{
	EN50607 = 1,
	EN50494 = 2,
	EN50XXX = 3,
	/// <summary>
	/// These three names reuse the EN values, so STANDARD.DVBT2 equals STANDARD.EN50607 and the two
	/// cannot be told apart at run time.
	/// </summary>
	DVBT2 = EN50607,
	DVBC = EN50494,
	ISDBT = EN50XXX
}

public enum TOPIC : int
{
	config_edition = 0,
	db_editor = 1,
	device_selection = 2,
	device_status = 3,
	installation = 4,
	static_editor = 5,
	table_of_content = 6,
	tasks = 7,
	troubleshooting = 8,
	ub_testing = 9,
	pririro = 10,
	uni_overview = 11
}
