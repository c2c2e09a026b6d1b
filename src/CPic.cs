using System;
using System.Windows.Forms;

public partial class CPic: IDisposable
{
  public enum CFG:int
  {
    CFG_SET_LNB_LOOP_OFF=7,
    CFG_SET_LNB_LOOP_ON=6,
    CFG_SET_22kHz_OFF=5,
    CFG_SET_22kHz_ON=4,
    CFG_SET_18V=3,
    CFG_SET_13V=2,
    CFG_SET_0V=1,
    INVALID=0
  }

  public class Status
  {
    public CFG sta_voltage;
    public bool sta_22kHz;
    public bool sta_loop;
    public double[] voltages;

    public Status(CFG _voltage, bool _22kHz, bool _loop)
    {
    // Only voltage commands are kept. Tone, loop or any other value becomes INVALID.
    switch(_voltage)
    {
      case CFG.CFG_SET_0V:
      case CFG.CFG_SET_13V:
      case CFG.CFG_SET_18V:
        sta_voltage=_voltage;
        break;
      default:
        sta_voltage=CFG.INVALID;
        break;
    }
    sta_22kHz=_22kHz;
    sta_loop=_loop;
    voltages=null;
  }

  public Status(bool _18V,bool _22kHz, bool _loop, double[] _voltages)
  {
    if(_18V) sta_voltage=CFG.CFG_SET_18V;
    else
    if((_voltages!=null)&&(_voltages[1]<11.0)) sta_voltage=CFG.CFG_SET_0V;
    else sta_voltage=CFG.CFG_SET_13V;
    sta_22kHz=_22kHz;
    sta_loop=_loop;
    voltages=_voltages;
  }

  public override string ToString()
  {
  int i=0;
  string _s, _s22kHz, _sLoop;
    _s="Voltage   : ";
    switch(sta_voltage)
    {
      case CFG.CFG_SET_0V: _s=_s+"0V"; break;
      case CFG.CFG_SET_13V: _s=_s+"13V"; break;
      case CFG.CFG_SET_18V: _s=_s+"18V"; break;
      default: _s=_s+"?";  break;
    }
    if(sta_22kHz) _s22kHz="ON";
    else _s22kHz="OFF";
    _s=_s+"\n22 kHz    : "+_s22kHz;
    if(sta_loop) _sLoop="ON";
    else _sLoop="OFF";
    _s=_s+"\nLNB loop  : "+_sLoop;
    if(voltages!=null)
      for(i=0; i<voltages.Length; i++) _s=_s+"\nvoltage["+i+"]: "+voltages[i].ToString("F2")+"V";
    return _s;
  }
}

  public class Frame
  {
  public string name;
  public byte[] send;
  public int receive;
  public bool init, term, toggle;
  public uint sleep;

    public Frame(int send, int receive)
    {
      name="";
      this.send=new byte[send];
      this.receive=receive;
      init=false; term=false; toggle=true;
      sleep=0;
    }
  }

  public partial class CEeprom: IFile
  {
    public static int NB_FRAMES_MAX=256;
    public static int SIZE=32768;
    private CProgress.CAtom m_progress=null;
    private int m_Position=0;
    private int m_Length=0;
    public CProgress.CAtom Progress
    {
      get{return m_progress;}
      set{m_progress=value;}
    }

    public virtual int Position
    {
      get{return m_Position;}
      set{m_Position=value;}
    }

    public virtual int Length
    {
      get{return m_Length;}
      set{m_Length=value;}
    }
    private CMicroChip m_driver=null;
    private int m_addr=0;

    public virtual byte[] read()
    {
    byte[] _data=null;
      // **********************
      // Nothing to do for Pic
      // **********************
      return _data;
    }

    public virtual byte[] readLine()
    {
    byte[] _data=null;
    int _l;

      // Position counts lines, not bytes. Each line is a length byte followed by that many bytes.
      // The check also returns null before the percentage could divide by a zero Length.
      if(Length<=Position) return null;

      // *************************
      // read size of line ( 1 byte)
      _data=read(1);

      if(_data==null) return null;

      // *************************
      // read data of line
      _data=read(_data[0]);
      if(_data==null) return null;

      // *************************
      // update length read
      _l=Position;
      Position=_l+1;
      if(Progress!=null) Progress.Percent=(uint)(Position*100/Length);

      return _data;
    }


    public virtual void close()
    {
      // nothing to do for the moment
    }

 /// <summary>
 /// The layout is a frame-count byte, then a length byte and the data for each frame, then a 0
 /// length that ends the list. Count and lengths take one byte each.
 /// </summary>
 public  void write(Frame[] data)
  {
  byte[] _l=null;
  int _i;

    m_addr=0;
    _l=new byte[1];
    _l[0]=(byte)(data.Length);
    // send number of frames
    write(_l);

    // ********************************
    // frame write
    for(_i=0; _i<data.Length; _i++)
    {
      // send length of frame
      _l[0]=(byte)(data[_i].send.Length);
      write(_l);

      // send frame data
      write(data[_i].send);
      // For example, frame 2 of 8 reports 25%.
      if(Progress!=null) Progress.Percent=(uint)((_i+1)*100/data.Length);
    }

    // ********************************
    // last = 0
    _l[0]=0;
    // send length of frame
    write(_l);
  }
  } // End of CEeprom: Class

 private CMicroChip m_driver=new CMicroChip();

	public UInt32 Dll
	{
		get{return m_driver.version();}
	}

 private CConsole m_console=null;
	public CConsole Console
	{
		// A null value is replaced by a CTerminal, which the constructor relies on.
		set{if (value==null)value=new CTerminal(); m_console = value; }
	}

 private int[] m_timings=null;
  public bool DevicePowered
  {
    get{
    double[] _voltages=read_voltages();
      // Only a first reading below 6.0 V counts as unpowered, so null readings count as powered.
      if((_voltages!=null)&&(_voltages[0]<6.0)) return (false);
      return (true);}
  }

	public CEeprom Eeprom
	{
		// A new CEeprom on each access means Position and Progress are not kept between accesses.
		get{return (new CEeprom(m_driver));}
	}

 public CPic()
  {
    Console=null;
  }

 void release()
  {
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


  // -- MANAGED --

  public void reset_device()
  {
    // The loop goes off before dropping to 0 V, which holds for 500 ms before 13 V and loop on.
    send_cmd(CFG.CFG_SET_LNB_LOOP_OFF);
    send_cmd(CFG.CFG_SET_0V);
    System.Threading.Thread.Sleep(500);
    send_cmd(CFG.CFG_SET_13V);
    send_cmd(CFG.CFG_SET_LNB_LOOP_ON);
  }

  public byte[] send_frame(Frame frame)
  {
    return (send_frame(frame, null));
  }

  public bool timing_set(int ms)
  {
   int i=0;
  int[] timings=null;

    if(m_timings!=null)
      System.Console.WriteLine("Overidding previous Timings !!!");
    // The saved copy is what timing_restore rewrites. A second call before restoring saves the
    // already changed timings.
    m_timings=read_timings();
    // ******************************
    // If first : new Tab
    if(m_timings==null) return false;
    // The copy leaves m_timings untouched. Index 3 requires at least four entries.
    timings=new int[m_timings.Length];
    for(i=0; i<m_timings.Length; i++)timings[i]=m_timings[i];
    // ******************************
    // Little time in T1*******
    timings[3]=ms;
    send_timings(timings);
    return (true);
  }

 public void timing_restore()
  {
    // ***********************************************
    // rewrite timings in PIC
    if(m_timings!=null) send_timings(m_timings);
    // ******************************
    // re-inits old timings
    m_timings=null;
  }

 public void burst_init()
  {
      // burst_term undoes this in reverse order with a longer pause.
      send_cmd(CFG.CFG_SET_18V);
      send_cmd(CFG.CFG_SET_LNB_LOOP_OFF);
      System.Threading.Thread.Sleep(20);
  }

 public void burst_term()
  {
      send_cmd(CFG.CFG_SET_LNB_LOOP_ON);
      send_cmd(CFG.CFG_SET_13V);
      System.Threading.Thread.Sleep(40);
  }

} // End of CPic: Class
// ====================================
// = End of CPic: Class
// ====================================
