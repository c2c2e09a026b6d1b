//-----------------------
// Windows.Forms
//-----------------------
using System.Windows.Forms;


public class CFileDialog
{
    //------------------------------------------------
    // File Extensions
    //------------------------------------------------
    public enum EXT
    {
        TXT = 0,
        BIN,
        DSQ,
        LNB,
        DB,
        HTML,
        /// <summary>
        /// LAST marks no file type: File starts with it, and filter() returns null when it appears.
        /// </summary>
        LAST
    };

    //------------------------------------------------
    // File Attributes
    //------------------------------------------------
    public class File
    {
        public File() { }
        public File(string filename, EXT extension) { name = filename; ext = extension; }

        public string name = "";
        public EXT ext = EXT.LAST;
    }

    ///<summary>Previous file</summary>
    private File m_prev;

    //------------------------------------------------
    // Constructors / Destructors
    //------------------------------------------------
    public CFileDialog()
    {
        // Previous starts with an empty name and LAST, so the first dialog opens with no file name
        // and the save dialog keeps its default filter index.
        Previous = new File();
    }

    //------------------------------------------------
    // Properties
    //------------------------------------------------
    ///<summary>Previous file</summary>
    public File Previous
    {
        get { return m_prev; }
        // None of the dialog methods write Previous; the caller sets it so the next dialog is
        // prefilled.
        set { m_prev = value; }
    }

    //------------------------------------------------
    // Methods
    //------------------------------------------------
    ///<summary>Open a file dialog</summary>
    public string open(string title, EXT ext)
    {
        return open(title, filter(new EXT[] { ext }));
    }

    ///<summary>Open a file dialog</summary>
    public string open(string title, string filter)
    {
        string filename = null;
        // The using block disposes the dialog, so FileName is copied out before the block ends; a
        // cancel returns null.
        using (OpenFileDialog fdlg = new OpenFileDialog())
        {
            fdlg.Filter = filter;
            fdlg.Title = title;
            fdlg.FileName = Previous.name;
            if (fdlg.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            filename = fdlg.FileName;
        }
        return filename;
    }

    //------------------------------------------------
    // Save a folder dialog
    //------------------------------------------------
    public string save(string description)
    {
        using (FolderBrowserDialog fdlg = new FolderBrowserDialog())
        {
            fdlg.Description = description;
            // A cancel and an empty selected path both give null.
            if ((fdlg.ShowDialog() != DialogResult.OK) || (fdlg.SelectedPath == "")) return null;
            return fdlg.SelectedPath;
        }
    }

    //------------------------------------------------
    // Save a file dialog
    //------------------------------------------------
    public File save(string title, EXT[] ext)
    {
        using (SaveFileDialog fdlg = new SaveFileDialog())
        {
            fdlg.Filter = filter(ext);
            fdlg.Title = title;
            fdlg.FileName = Previous.name;
            // FilterIndex is 1-based, so ext[i] maps to i + 1. With a repeated extension the last
            // match wins, and with no match the index stays at its default.
            for (int i = 0; i < ext.Length; i++)
            {
                if (Previous.ext == ext[i]) fdlg.FilterIndex = i + 1;
            }
            // A cancel gives null, even with the previous file name prefilled.
            if (fdlg.ShowDialog() != DialogResult.OK) return null;
            {
                if (fdlg.FileName == "") return null;
                // Maps the chosen 1-based filter back to its EXT, e.g. ext {TXT, BIN} with the
                // second filter chosen gives BIN.
                return new File(fdlg.FileName, ext[fdlg.FilterIndex - 1]);
            }
        }
    }

    //------------------------------------------------
    // Inner methods
    //------------------------------------------------
    private static string filter(EXT[] ext)
    {
        // Starts as null; C# string concatenation treats null as empty, so the first entry needs
        // no special case.
        string filter = null;
        for (int i = 0; i < ext.Length; i++)
        {
            // Each entry is a "description|pattern" pair and entries are joined by "|", so {TXT,
            // BIN} gives "Text File (*.txt)|*.txt|Binary File (*.bin)|*.bin".
            if (i > 0) filter += "|";
            switch (ext[i])
            {
                case EXT.TXT:
                    filter += "Text File (*.txt)|*.txt";
                    break;
                case EXT.BIN:
                    filter += "Binary File (*.bin)|*.bin";
                    break;
                case EXT.DSQ:
                    filter += "DiSEqC File (*.dsq)|*.dsq";
                    break;
                case EXT.LNB:
                    filter += "dLNB File (*.lnb)|*.lnb";
                    break;
                case EXT.DB:
                    filter += "Database (*.db)|*.db";
                    break;
                case EXT.HTML:
                    filter += "HTML File (*.htm, *.html)|*.htm;*.html";
                    break;
                default:
                    // Any value outside the six file types, such as LAST, discards the whole
                    // filter and returns null.
                    return null;
            }
        }
        return filter;
    }
}
