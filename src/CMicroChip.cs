using System;
using System.Windows.Forms;

public partial class CMicroChip: IDisposable
{
  private IntPtr m_dll;
  private IntPtr m_api;

 private unsafe void release()
  {
  // The API object is deleted before the library is freed, and each step is skipped when its
  // pointer is null.
  if(m_api!=IntPtr.Zero) delete(m_api);
  if(m_dll!=IntPtr.Zero) FreeLibrary(m_dll);
}
 private unsafe void* open(uint direction)
  {
    // Every open on this driver uses the same fixed pair of values and only the direction varies.
    return open(0x4D8, 12, direction);
  }

 protected virtual void Dispose(bool disposing)
  {
    if(disposing) release();
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }


} // End of CMicroChip: Class
// ====================================
// = End of CMicroChip: Class
// ====================================
