/*
 * Produces byte arrays from a config string, a text config file, a binary file, or a request
 * loaded through CProbeFilter and turned into bytes by CRequestParser.Config. The constructor
 * creates one temp file, load_db reuses it, and Dispose deletes it.
 */
using System;

public class CLoader : IDisposable
{
  private string m_file;

  public CLoader()
  {
    m_file = Program.CreateTempFile();
  }

  private void DeleteTemp()
  {
    Program.DeleteTempFile(m_file);
  }

  public byte[] load_db(string cfg)
  {
    // Returns null if either the temp path or cfg is null.
    if ((m_file != null) && (cfg != null))
    {
      // StreamWriter overwrites the file, so each call replaces the earlier contents.
      System.IO.StreamWriter sw = new System.IO.StreamWriter(m_file);
      sw.Write(cfg);
      sw.Close();
      return load_txt(m_file);
    }

    return null;
  }

  public byte[] load_txt(string filename)
  {
    if (filename != null)
    {
      CConfigFile cf = new CConfigFile(filename);
      byte[] a = cf.read();
      cf.close();
      return a;
    }

    return null;
  }

  public byte[] load_bin(string filename)
  {
    if (filename != null)
    {
      CBinaryFile bf = new CBinaryFile(filename);
      byte[] a = bf.read();
      bf.close();
      return a;
    }

    return null;
  }

  public byte[] load_dsq(string filename)
  {
    CRequest dsq = CProbeFilter.load(filename);
    return CRequestParser.Config(dsq);
  }
  
  protected virtual void Dispose(bool disposing)
  {
    // Only Dispose deletes the temp file, because the class has no finalizer.
    if (disposing) DeleteTemp();
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
}
