/*
 * Keeps an array of user band reference entries in one binary file. load reads the file back
 * through BinaryFormatter, and CBinder limits what it may build to the database types. save writes
 * the file with FileMode.Create, replacing any earlier one. The parameterless overloads use the
 * file name given to the constructor. When nothing can be read, load() returns a built-in list of
 * two entries instead of null.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/* ========================================================================= */
/* === CLocalDb ============================================================ */
/* ========================================================================= */

/* a simple class to store/load user band entries locally;
 * used for storing pre-defined, industry supplied user band templates;
 */

internal class CLocalDb
{
    /* === data members ==================================================== */
    
    private String m_filename;
    private DB_Ref_Entry[] m_db;
    
    /* a file may build only the types a saved database holds */
    private class CBinder : SerializationBinder
    {
        private static readonly Type[] m_types = { typeof(DB_Ref_Entry[]), typeof(DB_Ref_Entry), typeof(DB_Ref_Transponder[]), typeof(DB_Ref_Transponder), typeof(POLARIZATION) };
        
        /// <summary>
        /// Matches on the full type name only and ignores assemblyName. Any type outside m_types
        /// throws, which makes Deserialize fail and leaves load(String) returning null.
        /// </summary>
        public override Type BindToType(String assemblyName, String typeName)
        {
            foreach (Type type in m_types)
                if (type.FullName == typeName)
                    return type;
            throw new SerializationException("Type not allowed in a database: " + typeName);
        }
    }
    
    /* === implementation ================================================== */
    
    public CLocalDb(String filename)
    {
        m_filename = filename;
    }
    
    /* ********************************************************************* */
    
    public DB_Ref_Entry[] load()
    {
        // A null result means there was no file name, the file was missing or the stream was
        // rejected; in each case the defaults below are used.
        DB_Ref_Entry[] saved = load(m_filename);
        
        if (saved != null)
            return saved;
        
        DB_Ref_Entry[] values = { 
            DB_Ref_Entry.Empty(), 
            DB_Ref_Entry.Astra() 
        };

        return values;
    }
    
    public DB_Ref_Entry[] load(String filename)
    {
        Stream stream = null;
        
        DB_Ref_Entry[] entries = null;
        
        IFormatter formatter = null;
        
        // With no name there is nothing to open, so the result is null and load() falls back to
        // its defaults.
        if (filename == null)
            return entries;
        
        // open
        
        formatter = new BinaryFormatter();
        formatter.Binder = new CBinder();
        
        try { 
            stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            // Only FileNotFoundException and SerializationException are caught below, and in both
            // cases entries stays null.
            entries = (DB_Ref_Entry[])formatter.Deserialize(stream);
        }
        catch (FileNotFoundException e) {
            Console.WriteLine("FileNotFoundException " + e);
        }
        catch (SerializationException e) {
            Console.WriteLine("SerializationException " + e);
        }
        finally {
             if (stream != null)
                 stream.Close();
        }
        
        // reply
        
        return entries;
    }
    
    public void save(DB_Ref_Entry[] entries)
    {
        save(m_filename, entries);
    }
    
    public void save(String filename, DB_Ref_Entry[] entries)
    {
        Stream stream = null;
        
        IFormatter formatter = null;
        
        formatter = new BinaryFormatter();
        
        try{
            // FileMode.Create truncates an existing file before anything is written to it.
            stream = 
            new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
            formatter.Serialize(stream, entries);
        }
        catch (SerializationException e) {
            Console.WriteLine("SerializationException " + e);
        }
        finally {
            if (stream != null)
                stream.Close();
        }
    }
}
