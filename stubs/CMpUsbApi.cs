// Stand-in for the programmer board's USB driver library (the Microchip "mpusbapi" DLL that
// CMicroChip loads) and, behind it, for the programmer board itself (USB 04D8:000C): LNB line
// voltage 0/13/18 V, 22 kHz tone, LNB loop, three measured voltages, five timings, a 32 KiB EEPROM,
// and the DiSEqC line to the device (CStubLnb). Packets follow CMicroChip.pack/unpack.
using System;

public class CMpUsbApi
{
  private static CStubBoard s_board;
  private byte[] m_reply;

  public static CMpUsbApi load()
  {
    lock(typeof(CMpUsbApi)) { if(s_board==null) s_board=new CStubBoard(); }
    return new CMpUsbApi();
  }

  public uint version() { return Program.ToUInt32(1, 0, 0, 2); }

  // Pipe 1 writes to the board (EP1 OUT), pipe 2 reads from it (EP1 IN); -1 = no such device.
  public IntPtr open(int vid, int pid, uint direction)
  {
    return new IntPtr(((vid==0x4D8)&&(pid==12)&&(direction<2))?(int)direction+1:-1);
  }

  public bool write(IntPtr pipe, byte[] packet)
  {
    if(pipe.ToInt32()!=1) return false;
    lock(s_board) m_reply=s_board.execute(packet);
    return true;
  }

  public byte[] read(IntPtr pipe)
  {
    byte[] reply=(pipe.ToInt32()==2)?m_reply:null;
    m_reply=null;
    return reply;
  }

  public void close(IntPtr pipe) { }
}

public class CStubBoard
{
  public static ushort FIRMWARE=0x0203;
  public static int[] DEFAULT_TIMINGS={4, 4, 4, 50, 4};
  private int m_volt;
  private bool m_tone, m_loop;
  private int[] m_timings;
  private byte[] m_eeprom=new byte[32768];
  private CStubLnb m_lnb=new CStubLnb();

  public CStubBoard() { reset(); }

  private void reset()
  {
    m_timings=(int[])DEFAULT_TIMINGS.Clone();
    m_tone=false;
    m_loop=true;
    voltage(13);
  }

  private void voltage(int volt)
  {
    m_volt=volt;
    m_lnb.power(volt);
  }

  // DC in, LNB in (follows the voltage command), LNB loop (LNB in when the loop is on), in mV.
  private int[] millivolts()
  {
    int lnb=(m_volt==0)?0:m_volt*1000+250-(m_lnb.Load*40);
    return new int[]{12050-(lnb/100), lnb, (m_loop&&(lnb>0))?lnb-120:0};
  }

  private static byte[] words(int[] w)
  {
    byte[] b=new byte[w.Length*2];
    for(int i=0; i<w.Length; i++) { b[2*i]=(byte)(w[i]>>8); b[2*i+1]=(byte)w[i]; }
    return b;
  }

  /// <summary>One packet from the host; the answer packet, or null for a garbled packet.</summary>
  public byte[] execute(byte[] packet)
  {
    byte cmd;
    byte[] d=CMicroChip.unpack(packet, out cmd), r=null;
    int addr;
    if(d==null) return null;
    addr=(d.Length>=2)?(d[0]<<8|d[1]):0;
    switch((CMicroChip.CMD)cmd)
    {
      case CMicroChip.CMD.FIRMWARE: r=new byte[]{(byte)(FIRMWARE>>8), (byte)FIRMWARE}; break;
      case CMicroChip.CMD.STATUS: r=new byte[]{(byte)((m_volt==18?1:0)|(m_tone?2:0)|(m_loop?4:0))}; break;
      case CMicroChip.CMD.VOLTAGES: r=words(millivolts()); break;
      case CMicroChip.CMD.TIMINGS: r=words(m_timings); break;
      case CMicroChip.CMD.RESET: reset(); r=new byte[0]; break;
      case CMicroChip.CMD.SET_TIMINGS:
        if((d.Length%2!=0)||(d.Length>2*m_timings.Length)) break;
        for(int i=0; i<d.Length/2; i++) m_timings[i]=d[2*i]<<8|d[2*i+1];
        r=new byte[0];
        break;
      case CMicroChip.CMD.CFG:
        if(d.Length!=1) break;
        r=new byte[0];
        switch((CPic.CFG)d[0])
        {
          case CPic.CFG.CFG_SET_0V: voltage(0); break;
          case CPic.CFG.CFG_SET_13V: voltage(13); break;
          case CPic.CFG.CFG_SET_18V: voltage(18); break;
          case CPic.CFG.CFG_SET_22kHz_ON: m_tone=true; break;
          case CPic.CFG.CFG_SET_22kHz_OFF: m_tone=false; break;
          case CPic.CFG.CFG_SET_LNB_LOOP_ON: m_loop=true; break;
          case CPic.CFG.CFG_SET_LNB_LOOP_OFF: m_loop=false; break;
          default: r=null; break;
        }
        break;
      case CMicroChip.CMD.FRAME:
        // The board listens for at most d[0] reply bytes; an unpowered or silent device gives none.
        if(d.Length<2) break;
        r=(m_volt==0)?null:m_lnb.receive(CContainer.Sub(d, 1), m_volt);
        if(r==null) r=new byte[0];
        if(r.Length>d[0]) r=CContainer.Sub(r, 0, d[0]);
        break;
      case CMicroChip.CMD.EE_READ:
        if((d.Length==3)&&(addr+d[2]<=m_eeprom.Length)) r=CContainer.Sub(m_eeprom, addr, d[2]);
        break;
      case CMicroChip.CMD.EE_WRITE:
        if((d.Length<2)||(addr+d.Length-2>m_eeprom.Length)) break;
        Array.Copy(d, 2, m_eeprom, addr, d.Length-2);
        r=new byte[0];
        break;
    }
    return CMicroChip.pack(r==null?CMicroChip.REFUSED:CMicroChip.DONE, r==null?new byte[0]:r);
  }
}
