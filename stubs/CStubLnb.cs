// Stand-in for the LNB / Unicable device on the programmer board's DiSEqC line. The environment
// variable PRIRIRO_LNB picks it: "item[,firmware a.b.c.d[,configuration .bin file]]", item being a
// product number of the program's catalogue (CVersion.Devices), which gives the OS family, the
// firmware and the factory configuration area. Unset: the first catalogue device. It keeps its
// state (configuration area, customer data, user bands in use, reboots, flash sectors) and
// computes every answer from the frames it receives; it takes commands at 18 V only.
using System;
using System.Collections.Generic;
using System.IO;

public class CStubLnb
{
  public static string ENV="PRIRIRO_LNB";
  private static byte[] ACK={0xAE};
  private OS m_os;
  private uint m_fw;
  private byte[] m_cfg, m_factory, m_cust=new byte[48], m_flash=new byte[0x80000], m_capture=new byte[0];
  private int m_line, m_reboots, m_since, m_mode=-1, m_ptr, m_dlnbPackets=-1, m_biTime, m_biMinutes;
  private uint m_inUse;
  private byte[] m_switch=new byte[32];
  private bool m_burst;
  private byte m_biStatus, m_biCmd;
  private List<byte> m_wr=new List<byte>();
  private List<byte[]> m_dlnb=new List<byte[]>(), m_ltl=new List<byte[]>();
  private DateTime m_start=DateTime.Now;

  public CStubLnb()
  {
    string[] env=(Environment.GetEnvironmentVariable(ENV)??"").Split(',');
    CDevice[] all=new CVersion().Devices;
    CDevice dev=Array.Find(all, d => d.Item.ToString()==env[0])??all[0];
    m_os=dev.Os;
    m_fw=(env.Length>1)?Program.ToUInt32(Array.ConvertAll(env[1].Split('.'), byte.Parse)):dev.ProdFw;
    m_factory=factory(dev);
    m_cfg=(env.Length>2)?File.ReadAllBytes(env[2]):(byte[])m_factory.Clone();
    for(int i=0; i<m_flash.Length; i++) m_flash[i]=0xFF;
  }

  // The configuration area the program itself writes for the catalogue device as it comes.
  private static byte[] factory(CDevice dev)
  {
    dev.RuntimeFw=dev.ProdFw;
    return CRequestParser.Config(new CRequest(new CRequest[]{dev.ToDsq(null)}));
  }

  public int Load { get { return Program.CountBits(m_inUse); } }

  private int Temperature { get { return 30+3*Load; } }

  // An hour of the device's life passes each second.
  private int Hours { get { return (int)(DateTime.Now-m_start).TotalSeconds; } }

  private CDbLornerexInternal Db
  {
    get { CDbLornerexInternal db=new CDbLornerexInternal(); db.load(m_cfg); return db; }
  }

  private static uint pins(CDbLornerexInternal db)
  {
    uint mask=0;
    for(int ub=0; ub<32; ub++) if(db.get_odu_ubx_pin(ub)!=0) mask|=1u<<ub;
    return mask;
  }

  public void power(int volt)
  {
    if((m_line==0)&&(volt>0))
    {
      m_reboots++; m_since++;
      m_inUse=0; m_mode=-1; m_dlnbPackets=-1;
      if(m_biStatus==0x81) burnin((byte)(m_biCmd&~2), m_biMinutes);
      log();
    }
    m_line=volt;
  }

  /// <summary>One frame on the line; the device's answer, or null when it stays silent.</summary>
  public byte[] receive(byte[] f, int volt)
  {
    if(volt!=18) return null;
    if((m_mode>=0)&&m_burst&&(f[0]!=0x7F)) { m_wr.AddRange(f); return null; }
    if((f[0]&0xF0)==0x40) return dlnb(f);
    if(f[0]==0x7F) return nvram(f);
    if(((f[0]&0xF0)==0x70)||(f[0]==0x81)) return unicable2(f);
    if(((f[0]&0xF0)==0xE0)&&(f.Length>=5)) return unicable1(f);
    return crc(f);
  }

  private void tune(uint mask, bool on, byte sw)
  {
    for(int ub=0; ub<32; ub++) if((mask>>ub&1)!=0) m_switch[ub]=sw;
    m_inUse=on?(m_inUse|mask):(m_inUse&~mask);
  }

  private byte[] unicable2(byte[] f)
  {
    int ub=(f.Length>1)?f[1]>>3:0, tw;
    CDbLornerexInternal db=Db;
    uint avail=(uint)db.odu_css_50607, pin=pins(db);
    switch(f[0])
    {
      case 0x7A: return mask(avail);
      case 0x7B: return mask(pin);
      case 0x7C: return mask(m_inUse);
      case 0x7D: tw=db.get_odu_ubx_freq(ub)-100; return new byte[]{0x74, (byte)(ub<<3|(tw>>8&7)), (byte)tw};
      case 0x7E: return new byte[]{0x74, (byte)(ub<<3), m_switch[ub]};
      case 0x81: return new byte[]{0x74, (byte)(ub<<3), (byte)db.get_odu_ubx_bandwidth(ub)};
      case 0x70:
      case 0x71:
        if((f.Length!=((f[0]==0x70)?4:5))||((avail>>ub&1)==0)||!allowed(db, ub, f[0]==0x71, f[f.Length-1])) return null;
        tw=(f[1]&7)<<8|f[2];
        tune((tw==3)?avail:(1u<<ub), tw!=0, f[3]);
        return null;
    }
    return null;
  }

  // A PIN-protected user band only takes the PIN form of a command, with its PIN.
  private static bool allowed(CDbLornerexInternal db, int ub, bool pinForm, int pin)
  {
    return ((pins(db)>>ub&1)==0)||(pinForm&&(pin==db.get_odu_ubx_pin(ub)));
  }

  private static byte[] mask(uint m)
  {
    return new byte[]{0x74, (byte)(m>>24), (byte)(m>>16), (byte)(m>>8), (byte)m};
  }

  private byte[] unicable1(byte[] f)
  {
    int ub=f[3]>>5;
    CDbLornerexInternal db=Db;
    if(((f[1]!=0)&&(f[1]!=0x10)&&(f[1]!=0x11))||((f[2]!=0x5A)&&(f[2]!=0x5C))) return null;
    if((((uint)db.odu_css_50494>>ub&1)==0)||!allowed(db, ub, (f[2]==0x5C)&&(f.Length>=6), f[f.Length-1])) return null;
    // position, polarisation, band bits moved to their EN50607 places
    tune(1u<<ub, ((f[3]&3)|f[4])!=0, (byte)((f[3]&0x1C)>>2));
    return null;
  }

  private byte[] dlnb(byte[] f)
  {
    CDbLornerexInternal db=Db;
    int ub, code;
    if(!CDlnbFrame.check(f)) return null;
    if((f[0]==0x40)&&(f.Length==5)) { m_dlnbPackets=f[3]; m_dlnb.Clear(); }
    else if((f[0]==0x41)&&(f.Length==8)&&(m_dlnbPackets>=0)) m_dlnb.Add(f);
    else if((f[0]==0x42)&&(f.Length==5))
    {
      // A complete table replaces output frequency and bandwidth of its user bands, if allowed.
      if((m_dlnb.Count==m_dlnbPackets)&&db.dlnb_db_up_allowed)
      {
        foreach(byte[] e in m_dlnb)
        {
          ub=e[1]>>3;
          code=e[3]&3;
          db.set_odu_ubx_freq(ub, ((e[4]&7)<<8|e[5])+300);
          db.set_odu_ubx_bandwidth(ub, e[6]&0x7F);
          tune(1u<<ub, true, (byte)((((code==1)||(code==2))?2:0)|((code<2)?1:0)));
        }
        m_cfg=db.serialize();
      }
      m_dlnbPackets=-1;
    }
    return null;
  }

  private byte[] nvram(byte[] f)
  {
    byte[] area, r;
    int sub=(f.Length>2)?f[1]:-1, n;
    bool ok;
    if((sub>=0)&&(sub<=5)&&((f.Length==5)||((f.Length==6)&&(f[5]==0xAA))))
    {
      m_mode=sub;
      m_ptr=f[2]<<16|f[3]<<8|f[4];
      m_burst=(f.Length==6);
      if(sub==3) log();
      m_wr.Clear();
    }
    else if((sub==7)&&(f.Length==3)&&(f[2]==0x80)) { m_mode=7; m_ptr=0; }
    else if((sub==7)&&(f.Length==7)) capture(f);
    else if((sub==0x11)&&(f.Length==3))
    {
      area=(m_mode==1)?m_cfg:(m_mode==3)?m_flash:(m_mode==7)?m_capture:null;
      if(area==null) return null;
      n=Math.Max(0, Math.Min(f[2], area.Length-m_ptr));
      r=new byte[n+1];
      r[0]=0x74;
      if(n>0) Array.Copy(area, m_ptr, r, 1, n);
      m_ptr+=n;
      return r;
    }
    else if((sub==0x20)&&(f.Length==5))
    {
      ok=Writing&&((f[2]<<16|f[3]<<8|f[4])==m_wr.Count)&&commit();
      m_mode=-1;
      return new byte[]{0x74, (byte)(ok?1:0)};
    }
    else if((sub>=0)&&Writing) m_wr.AddRange(CContainer.Sub(f, 2));
    return null;
  }

  private bool Writing { get { return (m_mode==0)||(m_mode==2)||(m_mode==4)||(m_mode==5); } }

  // Personalisation writes go to the configuration area (RLE-decoded in mode 4), program writes
  // to the flash as received.
  private bool commit()
  {
    byte[] data=m_wr.ToArray();
    byte[] area=((m_mode==0)||(m_mode==4))?m_cfg:m_flash;
    if(m_mode==4) data=CRle.decode(data);
    if(m_ptr+data.Length>area.Length) return false;
    Array.Copy(data, 0, area, m_ptr, data.Length);
    return true;
  }

  // The levels of the configured user bands (stronger when in use) over a noise floor.
  private void capture(byte[] f)
  {
    int start=f[3]<<4|f[4]>>4, stop=(f[4]&0xF)<<8|f[5], n=(f[6]+1)<<4, freq, level, bw;
    CDbLornerexInternal db=Db;
    uint avail=(uint)(db.odu_css_default|db.odu_css_50494|db.odu_css_50607);
    m_capture=new byte[n];
    for(int i=0; i<n; i++)
    {
      freq=start+(stop-start)*i/(n-1);
      level=-85;
      for(int ub=0; ub<32; ub++)
      {
        bw=db.get_odu_ubx_bandwidth(ub)&0x3F;
        if(((avail>>ub&1)!=0)&&(Math.Abs(freq-db.get_odu_ubx_freq(ub))*2<=(bw==0?36:bw)))
          level=Math.Max(level, ((m_inUse>>ub&1)!=0)?-35:-60);
      }
      m_capture[i]=(byte)((m_os==OS.MXLLORNEREX)?level+255:-level-25);
    }
  }

  private static byte[] data(byte cmd, params byte[] p)
  {
    byte[] r=new byte[p.Length+3];
    r[0]=cmd;
    r[1]=(byte)r.Length;
    p.CopyTo(r, 2);
    r[r.Length-1]=CCrcFrame.checksum(r, r.Length);
    return r;
  }

  private byte[] crc(byte[] f)
  {
    byte[] p;
    CDbLornerexInternal db=Db;
    int v;
    if((f.Length<3)||(f[1]!=f.Length)||!CCrcFrame.check(f)) return null;
    p=CContainer.Sub(f, 2, f.Length-3);
    switch(f[0])
    {
      case 0x91: return data(f[0], (byte)Temperature);
      case 0xA1: return new byte[]{0x74, (byte)Temperature};
      case 0xA2: return new byte[]{0x74, 0};
      case 0x93:
        v=(((m_inUse>>(p[0]-1))&1)!=0)?-250-10*(Load-1):-900;
        return data(f[0], (byte)(v>>8), (byte)v);
      case 0x94:
        v=m_line*1000/11;
        return data(f[0], (byte)(v>>8), (byte)v);
      case 0x95:
      case 0x96: return data(f[0], CContainer.Sub(m_cust, 16*(f[0]-0x95), 16));
      case 0xB1:
      case 0xB2: return data(f[0], CContainer.Sub(m_cust, 32+8*(f[0]-0xB1), 8));
      case 0x97:
      case 0x98: p.CopyTo(m_cust, 16*(f[0]-0x97)); return ACK;
      case 0xB3:
      case 0xB4: p.CopyTo(m_cust, 32+8*(f[0]-0xB3)); return ACK;
      case 0xA0: return data(f[0], (byte)(db.odu_ver>>24), (byte)(db.odu_ver>>16), (byte)(db.odu_ver>>8), (byte)db.odu_ver);
      case 0xB0: return data(f[0], (byte)(m_fw>>24), (byte)(m_fw>>16), (byte)(m_fw>>8), (byte)m_fw);
      case 0xBF: return data(f[0], Array.ConvertAll(db.odu_name, c => (byte)c));
      case 0xA3:
        // Reset Default DB (the other 0xA3 resets carry 0x81..0x85)
        if(p[0]<0x80) m_cfg=(byte[])m_factory.Clone();
        return ACK;
      case 0xA8:
        v=(p[0]==0xFF)?crc16(0, m_flash.Length):crc16(p[0]*4096, 4096);
        return data(f[0], (byte)(v>>8), (byte)v);
      case 0xAA:
        if((p.Length!=4)||(p[0]!=0xDE)||(p[1]!=0xAD)||(p[2]!=0xBE)||(p[3]!=0xEF)) return null;
        power(0);
        power(18);
        return ACK;
      case 0xB5: tune((uint)(db.odu_css_50607|db.odu_css_50494), true, (byte)((p[2]==1)?2:0)); return ACK;
      case 0xB6: burnin(p[1], p[2]<<8|p[3]); return ACK;
      case 0xB7: return data(f[0], m_biStatus, (byte)(m_reboots>>8), (byte)m_reboots, (byte)(m_biTime>>8), (byte)m_biTime);
      case 0xB8:
        log();
        return data(f[0], (byte)(m_reboots>>16), (byte)(m_reboots>>8), (byte)m_reboots, (byte)(Hours>>16), (byte)(Hours>>8), (byte)Hours, level(false), level(true));
      case 0x92:
      case 0xBB:
      case 0xBC: return ACK;
    }
    return null;
  }

  private ushort crc16(int at, int count)
  {
    ushort c=0xFFFF;
    for(int i=at; i<at+count; i++)
    {
      c^=(ushort)(m_flash[i]<<8);
      for(int b=0; b<8; b++) c=(ushort)(((c&0x8000)!=0)?(c<<1)^0x1021:c<<1);
    }
    return c;
  }

  private int sector(Block.TYPE type)
  {
    Block[] b=CMemory.getLayout(m_os)[type];
    return (b==null||b.Length==0)?-1:(int)b[0].Begin;
  }

  // Run bit: the test runs now (one sample a minute: temperature, no reboot); with the delay bit it
  // waits for the next boot; without Run it stops. The sector holds status/command twice, then the samples.
  private void burnin(byte cmd, int minutes)
  {
    int at=sector(Block.TYPE.BURNIN), t=Temperature;
    m_biCmd=cmd;
    m_biMinutes=minutes;
    m_biTime=((cmd&3)==1)?minutes:0;
    m_biStatus=(byte)(((cmd&1)==0)?0:((cmd&2)!=0)?0x81:0x03);
    if(at<0) return;
    byte[] s={m_biStatus, cmd, (byte)(minutes>>8), (byte)minutes, m_biStatus, cmd, (byte)(minutes>>8), (byte)minutes};
    s.CopyTo(m_flash, at);
    for(int i=8; i<4096; i++) m_flash[at+i]=0xFF;
    for(int i=0; (i<m_biTime)&&(10+2*i<=4096); i++)
    {
      m_flash[at+8+2*i]=(byte)(t+10*i/minutes);
      m_flash[at+9+2*i]=0x80;
    }
  }

  private byte level(bool max)
  {
    int c=max?0:127;
    foreach(byte[] s in m_ltl) c=max?Math.Max(c, s[0]>>1):Math.Min(c, s[0]>>1);
    return (byte)c;
  }

  // The long-term log, one sample an hour: temperature code, user bands in use, reboots since the
  // previous sample. Brought up to date at boot and before it is read. Its header gives the hour of
  // the first sample: the log starts with the device's life, at hour 0.
  private void log()
  {
    int at=sector(Block.TYPE.LTL), c=(Temperature+54)/2, h=Hours, lo, hi;
    for(; (m_ltl.Count<=h)&&(m_ltl.Count<2044); m_since=0)
      m_ltl.Add(new byte[]{(byte)(c<<1|(Load>>4&1)), (byte)((Load&0xF)<<4|(0x8>>Math.Min(m_since, 4)))});
    if(at<0) return;
    lo=level(false); hi=level(true);
    byte[] s={0, 0, (byte)(lo>>1), (byte)((lo&1)<<7|hi), 0, 0, 0, 0};
    s.CopyTo(m_flash, at);
    for(int i=0; i<2044; i++)
    {
      m_flash[at+8+2*i]=(i<m_ltl.Count)?m_ltl[i][0]:(byte)0xFF;
      m_flash[at+9+2*i]=(i<m_ltl.Count)?m_ltl[i][1]:(byte)0xFF;
    }
  }
}
