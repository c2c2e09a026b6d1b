/*
 * Opens an existing file as a FileStream and exposes its length and current position through
 * IFile, releasing the stream on close or Dispose. If the name is null or opening fails, the
 * stream stays null, Length and Position report zero and close does nothing.
 */
using System;
using System.IO;

public class CLocalFile : IFile, IDisposable
{

    protected FileStream m_fs;

    //Constructor
    public CLocalFile(string fileName)
    {
        m_fs = null;
        //construimos el filestream
        if (fileName == null)
        {
            return;
        }
        // An open failure is only printed to the console, so callers get an empty-looking file
        // rather than an exception.
        try
        {
            m_fs = new FileStream(fileName, FileMode.Open);
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine("Exception: ({0})", ex);
        }

    }

    protected virtual void Dispose(bool disposing)
    {
        // With disposing false nothing is released.
        if (disposing)
        {
            ReleaseResources();
        }

    }

    // Implement IDisposable.
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void ReleaseResources()
    {
        close();
    }

    //Gets the length in bytes of the stream
    public virtual int Length
    {
        get
        {
            int r;
            
            if (m_fs != null)
            {
                r = (int)m_fs.Length;
            }
            else
            {
                r = 0;
            }

            return r;
        }
    }

    public virtual int Position
    {
        get
        {
            int r;

            if (m_fs != null)
            {
                r = (int)m_fs.Position;
            }
            else
            {
                r = 0;
            }

            return r;
        }
    }

    public virtual byte[] read()
    {
        return null;
    }

    public virtual byte[] readLine()
    {
        return null;
    }

    public virtual void close()
    {
        if (m_fs != null)
        {
            m_fs.Close();
            // Clearing the field makes a repeated close or Dispose harmless.
            m_fs = null;
        }

    }
}
