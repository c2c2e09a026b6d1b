/// <summary>
/// Reads and runs script files of line commands, and writes their help text. CScriptSummary.ToFile
/// emits a fixed command reference. The public CScript constructor builds a Global, takes the base
/// path from the file name, runs the script through the Global-taking constructor and reports abort
/// or completion in a pop-up. That constructor maps command words to handler nodes and parses the
/// file line by line into a CNode list, recursing into a nested list for each repeat, if or while
/// block up to its end. It runs the list only if parsing succeeded, and its run loops stop once the
/// shared Exit flag is set.
/// </summary>
public class CScriptSummary
{
	/// <summary>
	/// Writes the command reference to filename, creating or overwriting it through StreamWriter;
	/// the content is fixed text grouped by topic, with entries pairing a command form with a
	/// description after a ';'.
	/// </summary>
	public static void ToFile(string filename)
	{
		System.IO.StreamWriter sw = new System.IO.StreamWriter(filename);
		
		sw.WriteLine("; INTERACTION RELATED COMMANDS");
		sw.WriteLine();
		sw.WriteLine("  ; popup info X                ; Open an Information Pop Up widow with the text X (program paused till 'OK' is clicked)");
		sw.WriteLine("  ; popup warn X                ; Open an Warning Pop Up");
		sw.WriteLine("  ; popup yes/no X              ; Open an Yes/No Pop Up   : The result is stored in the variable $return (1 or 0)");
		sw.WriteLine("  ; popup ok/cancel X           ; Open an Ok/Cancel Pop Up: The result is stored in the variable $return (1 or 0)");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; LOOP RELATED COMMANDS");
		sw.WriteLine();
		sw.WriteLine("  ; repeat X                    ; Repeat a sequence X time");
		sw.WriteLine("  ; while X [cond Y]            ; Repeat a sequence till X or (X cond Y) is evaluated as false");
		sw.WriteLine("  ; if X [cond Y]               ; Start a sequence if X or (X cond Y) is evaluated as true");
		sw.WriteLine("  ; end                         ; End a sequence");
		sw.WriteLine("  ; exit                        ; Exit the script");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; LOG RELATED COMMANDS");
		sw.WriteLine();
		sw.WriteLine("  ; file log_001.txt            ; use file log_001.txt as output (implicit 'log start')");
		sw.WriteLine("                                ;   if already used, the current file is closed and a new one created");
		sw.WriteLine("  ; log start                   ; start log");
		sw.WriteLine("  ; log stop                    ; stop log");
		sw.WriteLine("  ; log time                    ; print timestamp");
		sw.WriteLine("  ; echo X                      ; force output to log file (independent from log start/stop)");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; RANDOM DATA");
		sw.WriteLine();
		sw.WriteLine("  ; random range X Y            ; Set the variable $random with a value from the range [X; Y[");
		sw.WriteLine("  ; random in X Y Z ...         ; Set the variable $random with on of the value provided");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; VARIABLES");
		sw.WriteLine();
		sw.WriteLine("  ; $var = X                    ; Declare a variable, and set it to X (X is an integer)");
		sw.WriteLine();
		sw.WriteLine("  ; $var = X + Y                ; Spaces are a must !!!");
		sw.WriteLine("  ; $var = X - Y");
		sw.WriteLine("  ; $var = X * Y");
		sw.WriteLine("  ; $var = X / Y");
		sw.WriteLine("  ; $var = X >> Y");
		sw.WriteLine("  ; $var = X << Y");
		sw.WriteLine("  ; $var = X & Y");
		sw.WriteLine("  ; $var = X | Y");
		sw.WriteLine();	
		// This note matches CNode.evaluate, which applies each operator in turn to the running
		// result with no precedence: 1 + 2 * 3 yields 9, not 7.
		sw.WriteLine("  ; $var = X + Y * Z            ; WARNING: this is equivalent to (X+Y)*Z !!!");
		sw.WriteLine("                                ;   In General, a valid syntax is $var = [ARG(i) OPERATOR(i) ARG(i+1)]*");
		sw.WriteLine("                                ;   This is will compute RES(0) = ARG(0) OP(0) ARG(1)");
		sw.WriteLine("                                ;                        RES(1) = RES(0) OP(1) ARG(2)");
		sw.WriteLine("                                ;                     \t RES(2) = RES(1) OP(2) ARG(3)");
		sw.WriteLine("                                ;                        RES(3) = ...");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; TESTING & CONDITIONS");
		sw.WriteLine();
		sw.WriteLine("  ; test X == Y                 ; The result is stored in the variable $test (0 or 1)");
		sw.WriteLine("  ; test X != Y                 ; The test command only evaluate 2 Arguments");
		sw.WriteLine("  ; test X >  Y");
		sw.WriteLine("  ; test X >= Y");
		sw.WriteLine("  ; test X <= Y");
		sw.WriteLine("  ; test X <  Y");
		sw.WriteLine("  ; test X && Y");
		sw.WriteLine("  ; test X || Y");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; TIME RELATED COMMANDS");
		sw.WriteLine();
		sw.WriteLine("  ; sleep X                     ; Sleep X seconds");
		sw.WriteLine("  ; msleep X                    ; sleep X miliseconds");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; DiSEqC RELATED COMMANDS");
		sw.WriteLine("\t\t\t\t\t\t        ; In case of error, the variable $errno is set");
		sw.WriteLine("  ; diseqc XX XX XX XX          ; Send a standard DiSEqC frame (A probing is performed)");
		sw.WriteLine("                                ;   The result is stored in the variable $return ");
		sw.WriteLine();
		sw.WriteLine("  ; frame toggle receive xx xx  ; Send a DiSEqC frame with the provided parameters");
		sw.WriteLine("                                ;   toggle : true(13->18V sendFrame 18->13V), false(sendFrame)");
		sw.WriteLine("                                ;   receive: 0(DiSEqC 1.0), nb(read nb bytes)");
		sw.WriteLine("                                ;   xx xx  : hexadecimal representation of the frame");
		sw.WriteLine();
		sw.WriteLine("  ; [50494]");
		sw.WriteLine("  ; diseqc E0 00 5A 00 00       ; [50494] Power OFF");
		sw.WriteLine("  ; diseqc E0 00 5A 01 00       ; [50494] Channel Change");
		sw.WriteLine("  ; diseqc E0 00 5C 00 00 56    ; [50494] Power OFF (PIN)");
		sw.WriteLine("  ; diseqc E0 00 5C 01 00 9F    ; [50494] Channel Change (PIN)");
		sw.WriteLine();
		sw.WriteLine("  ; [50607]");
		sw.WriteLine("  ; diseqc 7A                   ; [50607] User Band Available       (Set the variable $return)");
		sw.WriteLine("  ; diseqc 7B                   ; [50607] User Band pin protected   (Set the variable $return)");
		sw.WriteLine("  ; diseqc 7C                   ; [50607] User Band in use          (Set the variable $return)");
		sw.WriteLine("  ; diseqc 7D 20                ; [50607] User Band Frequency       (Set the variable $return)");
		sw.WriteLine("  ; diseqc 7E 28                ; [50607] User Band Switches        (Set the variable $return)");
		sw.WriteLine("  ; diseqc 70 18 00 05          ; [50607] Power OFF");
		sw.WriteLine("  ; diseqc 70 00 C8 00          ; [50607] Channel Change");
		sw.WriteLine("  ; diseqc 70 08 01 05          ; [50607] Switch ON CW tone a the center");
		sw.WriteLine("  ; diseqc 70 28 02 02          ; [50607] Switch ON CW tone a the center + 20MHz");
		sw.WriteLine("  ; diseqc 70 18 03 04          ; [50607] Switch ON All the UBs");
		sw.WriteLine("  ; diseqc 71 18 00 05 15       ; [50607] Power OFF (PIN)");
		sw.WriteLine("  ; diseqc 71 00 C8 00 39       ; [50607] Channel Change (PIN)");
		sw.WriteLine("  ; diseqc 71 08 01 05 3b       ; [50607] Switch ON CW tone a the center (PIN)");
		sw.WriteLine("  ; diseqc 71 28 02 02 ad       ; [50607] Switch ON CW tone a the center + 20MHz (PIN)");
		sw.WriteLine("  ; diseqc 71 18 03 04 e8       ; [50607] Switch ON All the UBs (PIN)");
		sw.WriteLine();
		sw.WriteLine("  ; [COMMON]");
		sw.WriteLine("  ; diseqc 91 04 5A EF          ; Get Temperature               (Set the variable $return)");
		sw.WriteLine("  ; diseqc 93 04 01 98          ; Get Channel Power             (Set the variable $return)");
		sw.WriteLine("  ; diseqc 94 04 5A F2          ; Get GPADC Value               (Set the variable $return)");
		sw.WriteLine("  ; diseqc 95 04 5A F3          ; Get Customer Factory Version-1");
		sw.WriteLine("  ; diseqc 96 04 5A F4          ; Get Customer Factory Version-2");
		sw.WriteLine("  ; diseqc A0 04 5A FE          ; Get Config Version            (Set the variable $return)");
		sw.WriteLine("  ; diseqc AA 07 DE AD BE EF E9 ; Reset Device");
		sw.WriteLine("  ; diseqc B0 04 5A 0E          ; Get Software Version          (Set the variable $return)");
		sw.WriteLine("  ; diseqc B1 04 5A 0F          ; Get Customer Serial Version-1");
		sw.WriteLine("  ; diseqc B2 04 5A 10          ; Get Customer Serial Version-2");
		sw.WriteLine("  ; diseqc B3 0B 00 9C 00 00 00 03 00 0B 68                     ; Set Customer Serial Version-1");
		sw.WriteLine("  ; diseqc B4 0B 00 9C 00 00 00 03 00 0B 69                     ; Set Customer Serial Version-2");
		sw.WriteLine("  ; diseqc B5 06 29 CC 01 B1    ; Tune all User Bands");
		sw.WriteLine("  ; diseqc BB 04 5A 19          ; Set GPADC Low threshold");
		sw.WriteLine("  ; diseqc BC 04 5A 1A          ; Set GPADC High threshold");
		sw.WriteLine();
		sw.WriteLine("  ; [LORNEREX]");
		sw.WriteLine("  ; diseqc 7F 00 00 00 00       ; [Lornerex] Enter Personalisation Area (Write)");
		sw.WriteLine("  ; diseqc 7F 01 00 00 00       ; [Lornerex] Enter Personalisation Area (Read)");
		sw.WriteLine("  ; diseqc 7F 02 00 00 00       ; [Lornerex] Enter Program Area (Write)");
		sw.WriteLine("  ; diseqc 7F 03 00 00 00       ; [Lornerex] Enter Program Area (Read)");
		sw.WriteLine("  ; diseqc 7F 04 00 00 00       ; [Lornerex] Enter Personalisation Area (Write RLE)");
		sw.WriteLine("  ; diseqc 7F 10 ff ff ff ff ff ff ff ff ff ff ff ff ff ff      ; [Lornerex] Write");
		sw.WriteLine("  ; diseqc 7F 11 0F             ; [Lornerex] Read");
		sw.WriteLine("  ; diseqc 7F 20 00 10 00       ; [Lornerex] Confirm");
		sw.WriteLine("  ; diseqc 97 10 00 00 00 00 00 00 00 00 00 00 00 00 00 A7      ; [Lornerex] Set Customer Factory Version-1");
		sw.WriteLine("  ; diseqc 98 10 00 00 00 00 00 00 00 00 00 00 00 00 00 A8      ; [Lornerex] Set Customer Factory Version-2");
		sw.WriteLine("  ; diseqc A1 03 A4             ; [Lornerex] Get Temperature     (Set the variable $return)");
		sw.WriteLine("  ; diseqc A2 03 A5             ; [Lornerex] Get Output Port     (Set the variable $return)");
		sw.WriteLine("  ; diseqc A3 04 00 A7          ; [Lornerex] Reset Default DB");
		sw.WriteLine("  ; diseqc BF 04 5A 1D          ; [Lornerex] Get Friendly Name");
		sw.WriteLine();
		sw.WriteLine("    ; CLEAR A SECTOR");
		sw.WriteLine("    ; diseqc 7F 02 00 20 00");
		sw.WriteLine("    ; diseqc 7F 10 ff ff ff ff ff ff ff ff ff ff ff ff ff ff");
		sw.WriteLine("    ; diseqc 7F 10 ff ff ff ff ff ff ff ff ff ff ff ff ff ff");
		sw.WriteLine("    ; diseqc 7F 10 ff ff ff ff fe");
		sw.WriteLine("    ; diseqc 7F 20 00 10 00     ; please wait for 0x74 01 as acknowlegment");
		sw.WriteLine();
		sw.WriteLine("  ; [SELLADOR]");
		sw.WriteLine("  ; diseqc 92 06 00 00 02 9A    ; [Sellador] Set Noise Figure Test Mode");
		sw.WriteLine("  ; diseqc A2 55 AA 55 AA A0    ; [Sellador] Enter Secret Mode");
		sw.WriteLine("  ; diseqc A4 20 00 00 00 00 00 ; [Sellador] Config Header");
		sw.WriteLine("  ; diseqc A5 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00");
		sw.WriteLine("  ;        00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00      ; [Sellador] Config Write");
		sw.WriteLine("  ; diseqc A6                   ; [Sellador] Config Footer");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; PROGRAMMER RELATED COMMANDS");
		sw.WriteLine();
		sw.WriteLine("  ; pic firmware                ; The result is stored in the variable $pic");
		sw.WriteLine("  ; pic status                  ; PIC status");
		sw.WriteLine("  ; pic timings X X X X X       ; DiSEqC1.x T1+T2, T4 then DiSEqC2.0 T1+T2, T4, T6");
		sw.WriteLine("  ; pic timings                 ; Read DiSEqC timings");
		sw.WriteLine("  ; pic voltage 0               ; Switch to  0V");
		sw.WriteLine("  ; pic voltage 13              ; Switch to 13V");
		sw.WriteLine("  ; pic voltage 18              ; Switch to 18V");
		sw.WriteLine("  ; pic voltages                ; Read voltage (DC In/LNB In/LNB Loop)");
		sw.WriteLine("  ; pic powered                 ; The result is stored in the variable $pic (0 or 1)");
		sw.WriteLine("  ; pic 22kHz off               ; 22kHz OFF");
		sw.WriteLine("  ; pic 22kHz on                ; 22kHz ON");
		sw.WriteLine("  ; pic LNB_loop off            ; LNB loop OFF");
		sw.WriteLine("  ; pic LNB_loop on             ; LNB loop ON");
		sw.WriteLine("  ; pic reset                   ; Reset PIC");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; DATABASE RELATED COMMANDS");
		sw.WriteLine("                                ; In case of error, the variable $errno is set");
		sw.WriteLine("  ; db load                     ; Read the device database");
		sw.WriteLine("  ; db available [1|2]          ; Query the Unicable I or II availability mask    (set $return)");
		sw.WriteLine("  ; db available [1|2] X        ; Query the Unicable I or II availability for UBX (set $return with 0 or 1)");
		sw.WriteLine("  ; db frequency [1|2] X        ; Query the Unicable I or II frequency for UBX    (set $return)");
		sw.WriteLine("  ; db pin [1|2] X              ; Query the Unicable I or II Pin for UBX          (set $return)");
		sw.WriteLine();
		sw.WriteLine();
		
		sw.WriteLine("; SUB SCRIPT RELATED COMMANDS");
		sw.WriteLine();
		sw.WriteLine("  ; script X arg0 arg1          ; Execute the script X (with provided arguments)");
		sw.WriteLine("                                ;   The PATH is relative to the Top Level Script");
		sw.WriteLine();
		
		// Close flushes the buffered text; without it the file can be left empty or cut short.
		sw.Close();
	}
}


/// <summary>
/// Parses one script file into a CNode list and runs it; the Global-taking constructor does all the
/// work, and instances keep only the reader, the shared state and the line counter.
/// </summary>
public class CScript
{
	/// <summary>
	/// Parsing must finish successfully before anything runs, so one bad line anywhere in the file
	/// keeps every command from executing.
	/// </summary>
	public CScript(Global global, string filename)
	{ 
		m_global = global;
		// A null global skips everything, leaving m_sr unset.
		if (global != null)
		{
			try
			{
				m_sr = new System.IO.StreamReader(filename);
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception: ({0})",e);
				// An unreadable file marks the run as aborted through the shared Exit flag, which
				// every run loop on this Global checks.
				global.Exit = true;
				return;
			}
			
 			Argument[] arguments = null;
 			CNode node = null;
			// This command table is consulted by parse after the block keywords, the file command
			// and $ assignments. parse walks all args.Length entries, so every slot must be
			// filled.
			arguments = new Argument[15];
			arguments[0] = new Argument("diseqc", new CNodeDiseqc(m_global));
			// sleep and msleep share CNodeSleep and differ only in the constructor argument, 1000
			// versus 1.
			arguments[1] = new Argument("msleep", new CNodeSleep(m_global,1));
			arguments[2] = new Argument("sleep",  new CNodeSleep(m_global,1000));
			arguments[3] = new Argument("pic",    new CNodePic(m_global));
			arguments[4] = new Argument("log",    new CNodeLog(m_global));
			arguments[5] = new Argument("frame",  new CNodeFrame(m_global));
			arguments[6] = new Argument("random", new CNodeRandom(m_global));
			arguments[7] = new Argument("test",   new CNodeTest(m_global));
			// The while keyword is caught earlier in parse; this entry is reached only when that
			// branch's CNodeWhile.parse returns null, giving the same tokens a second try here.
			arguments[8] = new Argument("while",  new CNodeWhile(m_global));
			arguments[9] = new Argument("popup",  new CNodePopup(m_global));
			arguments[10] = new Argument("db",    new CNodeDB(m_global));
			arguments[11] = new Argument("exit",  new CNodeExit(m_global));
			arguments[12] = new Argument("echo",  new CNodeEcho(m_global));
			arguments[13] = new Argument("script",new CNodeScript(m_global));
			arguments[14] = new Argument("dump",  new CNodeDump(m_global));
			// An empty head node gives parse somewhere to hang the first command; run starts from
			// node.Next, so the head itself never runs.
			node = new CNodeEmpty(m_global);

			if (parse(arguments, node))
			{
				run(node.Next);
			}
			else
			{
				// A parse failure has already shown its warning; setting Exit makes the public
				// constructor report the script as aborted.
				global.Exit = true;
			}
			// The reader is closed on both paths, after the run when parsing succeeded.
			m_sr.Close();
		}
 	}

	/// <summary>
	/// Top-level entry: all script state lives in the new Global, which the inner CScript fills and
	/// leaves behind for the result pop-up and the log cleanup.
	/// </summary>
	public CScript(string filename, CPic pic, CVersion version)
	{
		m_sr = null;
		m_line = 0;
		m_global = new Global(pic, version);
		// Everything up to and including the last directory separator becomes the base path;
		// "C:\s\a.txt" gives "C:\s\", a bare name leaves Path empty.
		int index = filename.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
		if (index > 0)
		{
			m_global.Path = filename.Substring(0, index);
		}

		// The nested constructor parses and runs the whole file; its outcome is read afterwards
		// from m_global.Exit.
		CScript script = new CScript(m_global, filename);

		if (m_global.Exit == true)
		{
			CPopUp.warn("Script aborted");
		}
		else
		{
			CPopUp.info("Script completed");
		}

		// Closes the last log file opened by a file command, flushing its buffered output.
		if (m_global.StreamWriter != null)
		{
			m_global.StreamWriter.Close();
		}
	}
	
	/// <summary>
	/// Appends nodes after node for each line until an end line or end of file, recursing for block
	/// bodies, and returns false after a warning on the first invalid line. m_sr and m_line are
	/// shared by all recursion levels, so a nested call consumes the body lines and the outer loop
	/// resumes after them.
	/// </summary>
	private bool parse(Argument[] args, CNode node)
	{	
		string[] param = null;
		string s = null;
		param = null;		
		CNodeSequence seq = null;
		bool found;
		s = m_sr.ReadLine();
		while (s != null)
		{
			param = CStringConverter.splitSpace(s);
			// node trails the list tail. A line that appended a node makes that node current here,
			// so the next one links after it, while lines that append nothing leave node in place.
			// For the lines "sleep 1" and "msleep 5", the list is head, sleep, msleep.
			if (node.Next != null)
			{
				node = node.Next;
			}
			// The counter is bumped right after each read and shared across recursion, so warnings
			// report the line's position in the file.
			m_line++;
			if (param.Length != 0)
			{
				// For block keywords, each parse returns the node to link, which must be a
				// CNodeSequence for the body to be read.
				if (param[0] == "repeat")
				{
					CNodeRepeat repeat = new CNodeRepeat(m_global);
					node.Next = repeat.parse(param);
				}
				else if (param[0] == "if")
				{
					CNodeIf ifelse = new CNodeIf(m_global);
					node.Next = ifelse.parse(param);
				}
				else if (param[0] == "while")
				{
					CNodeWhile whiledo = new CNodeWhile(m_global);
					node.Next = whiledo.parse(param);
				}

				if (node.Next != null)
				{
					seq = node.Next as CNodeSequence;

					// The nested call fills the body after seq.Sequence and returns at its
					// matching end. A failure there has already warned, and this level warns again
					// with the same m_line, once per enclosing block.
					if ((seq == null) || (parse(args, seq.Sequence) == false))
					{
						CPopUp.warn("Invalid request at line " + m_line.ToString());
						return false;
					}
				}
				else
				{
					// An end line closes the current body; at top level it stops parsing, and
					// later lines are never read.
					if (param[0] == "end")
						return true;
					else if (param[0] == "file")
					{
						// Switches logging to a new file. Any open log writer is closed first,
						// then param[1] is opened as given, so a relative name resolves against
						// the working directory, not m_global.Path.
						if (m_global.StreamWriter != null)
						{
							m_global.StreamWriter.Close();
						}
						
						try
						{
							m_global.StreamWriter = new System.IO.StreamWriter(param[1]);
						}
						catch (System.Exception e)
						{
							System.Console.WriteLine("Exception: ({0})",e);
						}
						
						// Logging is switched on even if opening failed; output also needs a
						// non-null writer before it writes to the file.
						m_global.Print = true;						
					}
					else if (Param.isVariable(param, 0) == true)
					{
						CNodeVar var = new CNodeVar(m_global);
						node.Next = var.parse(param);
						
						if (node.Next == null)
						{
							CPopUp.warn("Invalid request at line " + m_line.ToString());
							return false;
						}
					}
					else
					{
						found = false;
						// Matches the first token exactly and case-sensitively; the first matching
						// entry's node parses the line, and a null result counts as not found.
						for (int i = 0; i < args.Length; i++)
						{
							if (param[0] == args[i].name)
							{
								node.Next = args[i].node.parse(param);
								found = node.Next != null;
								break;
							}
						}
						
						if (found == false)
						{
							// Unlike the other warnings, this one also names m_global.File.
							CPopUp.warn("File " + m_global.File + "\nInvalid request at line " + m_line.ToString());
							return false;
						}
					}
				}
			}

			s = m_sr.ReadLine();
		}
		// End of file closes the current level with success, whether or not an end line was seen.
		return true;
	}
	
	/// <summary>
	/// Executes nodes in list order. A CNodeSequence runs itself first, then its body runs again
	/// for as long as its Condition reads true, recursing for nested blocks.
	/// </summary>
	private void run(CNode node)
	{
		CNodeSequence seq = null;

		while (node != null)
		{
			// Exit is checked before every node and before every body pass, and each recursion
			// level returns on it, so setting Exit stops the whole script after the current node.
			if (m_global.Exit == true)
			{
				return;
			}
			node.run();
			seq = node as CNodeSequence;
			if (seq != null)
			{
				while (seq.Condition == true)
				{
					if (m_global.Exit == true)
					{
						return;
					}
					run(seq.Sequence);
				}
			}
			node = node.Next;
		}		
	}

	
	/// <summary>
	/// Pairs a command word with the node whose parse handles lines starting with it; that one
	/// instance parses every matching line of the file.
	/// </summary>
	private class Argument
	{
		public Argument(string name, CNode node)
		{
			this.name = name;
			this.node = node;
		}
		
		public string name;
		public CNode node;
	}

	System.IO.StreamReader m_sr;
	Global m_global;
	/// <summary>
	/// Counts the lines read so far from m_sr, starting at 0.
	/// </summary>
	int m_line;
}
