using System;
using System.Threading;

// -- HARDWARE -- : every command goes to the board through CMicroChip.transfer.
public partial class CPic
{
  /// <summary>Length of one Frame.sleep tick, in ms.</summary>
  public static int TICK=100;

  public partial class CEeprom
  {
    private static int CHUNK=128;

    public CEeprom(CMicroChip driver)
    {
    byte[] _count;
      m_driver=driver;
      // The first byte is taken as the length and moves the address past it. When the read fails,
      // Length is left unchanged.
      _count=read(1);
      if(_count!=null) Length=_count[0];
    }

    public byte[] read(int length)
    {
    byte[] _data;
      // The address goes high byte first. The length travels in one byte, so 256 would be sent as
      // 0 and the length check below would then reject the answer.
      _data=m_driver.transfer(CMicroChip.CMD.EE_READ, (byte)(m_addr>>8), (byte)m_addr, (byte)length);
      if((_data==null)||(_data.Length!=length)) return null;
      // The address moves only after a full read, so a failed read can be repeated at the same
      // place.
      m_addr+=length;
      return _data;
    }

    public void write(byte[] data)
    {
    byte[] _p;
    int _i, _n;
      // The board takes at most CHUNK bytes per packet, each after its 2-byte address.
      for(_i=0; _i<data.Length; _i+=_n)
      {
        // For example, 300 bytes go out as packets of 128, 128 and 44.
        _n=Math.Min(CHUNK, data.Length-_i);
        _p=new byte[_n+2];
        _p[0]=(byte)(m_addr>>8);
        _p[1]=(byte)m_addr;
        Array.Copy(data, _i, _p, 2, _n);
        m_driver.transfer(CMicroChip.CMD.EE_WRITE, _p);
        // The address moves on after every packet; the transfer's answer is not checked.
        m_addr+=_n;
      }
    }
  }

  public void send_cmd(CFG cfg)
  {
    // INVALID is never sent to the board.
    if(cfg!=CFG.INVALID) m_driver.transfer(CMicroChip.CMD.CFG, (byte)cfg);
  }

  public ushort read_firmware()
  {
  byte[] _v=m_driver.transfer(CMicroChip.CMD.FIRMWARE);
    if((_v==null)||(_v.Length!=2)) return 0;
    // The value is big-endian: the answer {0x01, 0x23} gives 0x0123.
    return (ushort)(_v[0]<<8|_v[1]);
  }

  public Status read_status()
  {
  byte[] _s=m_driver.transfer(CMicroChip.CMD.STATUS);
  double[] _voltages=read_voltages();
    // A missing or wrong-sized status reads as all three flags false, and missing voltages read as
    // 0 V, so a Status is always returned.
    if((_s==null)||(_s.Length!=1)) _s=new byte[1];
    if(_voltages==null) _voltages=new double[3];
    return new Status((_s[0]&1)!=0, (_s[0]&2)!=0, (_s[0]&4)!=0, _voltages);
  }

  private int[] read_words(CMicroChip.CMD cmd)
  {
  byte[] _b=m_driver.transfer(cmd);
  int[] _w;
    if(_b==null) return null;
    // Words are big-endian; an odd trailing byte is dropped.
    _w=new int[_b.Length/2];
    for(int i=0; i<_w.Length; i++) _w[i]=_b[2*i]<<8|_b[2*i+1];
    return _w;
  }

  public double[] read_voltages()
  {
  int[] _mv=read_words(CMicroChip.CMD.VOLTAGES);
  double[] _v;
    if((_mv==null)||(_mv.Length!=3)) return null;
    _v=new double[3];
    // The board reports millivolts: 12000 becomes 12.0 V.
    for(int i=0; i<3; i++) _v[i]=_mv[i]/1000.0;
    return _v;
  }

  public int[] read_timings()
  {
  int[] _t=read_words(CMicroChip.CMD.TIMINGS);
    // Anything but exactly five words counts as a failed read.
    return ((_t==null)||(_t.Length!=5))?null:_t;
  }

  public void send_timings(int[] timings)
  {
  byte[] _b=new byte[timings.Length*2];
    for(int i=0; i<timings.Length; i++)
    {
      // Each timing goes big-endian and keeps only its low 16 bits.
      _b[2*i]=(byte)(timings[i]>>8);
      _b[2*i+1]=(byte)timings[i];
    }
    m_driver.transfer(CMicroChip.CMD.SET_TIMINGS, _b);
  }

  public void reset_programmer()
  {
    m_driver.transfer(CMicroChip.CMD.RESET);
  }

  /// <summary>
  /// The answer holds what the device sent back, at most frame.receive bytes (empty when
  /// receive is 0); null when the transfer fails. Each sleep tick moves the atom one step.
  /// </summary>
  public byte[] send_frame(Frame frame, CProgress.CAtom atom)
  {
  byte[] _data, _answer;
    if(frame.init) burst_init();
    // The sequence runs in a fixed order: burst init, raise to 18 V, send, drop back to 13 V,
    // burst term.
    if(frame.toggle) send_cmd(CFG.CFG_SET_18V);
    _data=new byte[frame.send.Length+1];
    // The first byte tells the board how many answer bytes to expect; the frame follows it.
    _data[0]=(byte)frame.receive;
    frame.send.CopyTo(_data, 1);
    m_console.writeline("> "+frame.name+": "+CStringConverter.ToHex(frame.send));
    _answer=m_driver.transfer(CMicroChip.CMD.FRAME, _data);
    m_console.writeline("< "+(_answer==null?"transfer failed":CStringConverter.ToHex(_answer)));
    if(frame.toggle) send_cmd(CFG.CFG_SET_13V);
    if(frame.term) burst_term();
    // The wait is frame.sleep × TICK ms, so 5 ticks make 500 ms.
    for(uint i=0; i<frame.sleep; i++)
    {
      Thread.Sleep(TICK);
      if(atom!=null) CProgress.CAtom.setStep(atom, null, atom.Step+1);
    }
    return _answer;
  }
}
