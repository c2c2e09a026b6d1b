/*
 * Runs an external parser executable on an input file, then finds the output files of that run.
 * The constructor clears the output folder, runs the tool on the given path, waits for it to
 * finish, and records the base name of the file. The indexer maps an extension to a file name and
 * returns that name only if the file exists.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

public class CParser
{
    private string m_filename;
    private string m_base;

    public CParser(string filename)
    {
        string[] tokens = null;
        string element;
        IEnumerator enumerator = null;
        ProcessStartInfo startInfo = null;
        Process process = null;
        m_filename = filename;
        tokens = filename.Split(new char[2] { '\\', '/' });

        // Names of four characters or fewer stop here, before any file is touched. No tool run
        // happens and the base name stays unset, because the last four characters are later cut
        // off as the extension.
        if ((tokens.Length == 0) || (tokens[tokens.Length - 1].Length <= 4))
            return;

        // Earlier outputs are deleted first, so the existence checks in the indexer see only files
        // written by this run.
        if (Directory.Exists(Folder) == true)
        {
            enumerator = Directory.GetFiles(Folder).GetEnumerator();
            while (enumerator.MoveNext())
            {
                element = (string)enumerator.Current;

                if (element.StartsWith(Folder))
                    File.Delete(element);
            }
        }

        // Started without the shell; the executable is taken from the working directory.
        startInfo = new ProcessStartInfo(Path.GetFullPath("parseV020.exe"));

        startInfo.Arguments = "\"" + filename + "\"";
        startInfo.WindowStyle = ProcessWindowStyle.Hidden;

        startInfo.UseShellExecute = false;
        startInfo.CreateNoWindow = true;


        process = Process.Start(startInfo);
        process.WaitForExit();
        process.Close();

        // For example, "C:\in\cmds.txt" splits to the last token "cmds.txt", which gives the base
        // "cmds".
        m_base = tokens[tokens.Length - 1].Substring(0, tokens[tokens.Length - 1].Length - 4);
    }

    public string Folder
    {
        get
        {
            return "output" + Path.DirectorySeparatorChar;
        }
    }

    [IndexerName("Filename")]
    public string this[CFileDialog.EXT ext]
    {
        get
        {
            string fname = null;

            switch (ext)
            {
                case CFileDialog.EXT.TXT:
                    fname = m_filename;
                    break;
                case CFileDialog.EXT.BIN:
                    fname = m_base + ".bin";
                    break;
                case CFileDialog.EXT.DSQ:
                    fname = m_base + ".dsq";
                    break;
                case CFileDialog.EXT.LNB:
                    fname = m_base + ".lnb";
                    break;
                default:
                    fname = null;
                    break;
            }
            // Gives the input file as it was given, the others by name alone; each is returned only
            // when it exists (the others in the output folder).
            return fname == null || File.Exists(ext == CFileDialog.EXT.TXT ? fname : Folder + fname) == false ? null : fname;
        }
    }


}
