using System;
using System.Runtime.InteropServices;

/// <summary>
/// Packet between CPic and the board, both ways: code, payload length, payload, then
/// Program.Crc8 of all bytes before it. The host sends a CMD code; the board answers with code
/// 0 (done, payload = result) or 1 (refused).
/// </summary>
public partial class CMicroChip
{
  public enum CMD: byte
  {
    FIRMWARE=1,   // -> firmware version, 2 bytes big-endian
    CFG=2,        // CPic.CFG value ->
    STATUS=3,     // -> bit 0 18 V, bit 1 22 kHz, bit 2 loop
    VOLTAGES=4,   // -> DC in, LNB in, LNB loop: 2 bytes each, mV big-endian
    TIMINGS=5,    // -> the timings, 2 bytes each big-endian
    SET_TIMINGS=6,// timings, 2 bytes each ->
    RESET=7,      // -> (board back to its defaults)
    FRAME=8,      // receive count, frame bytes -> answer of the device (up to receive bytes)
    EE_READ=9,    // address (2 bytes), count -> count bytes
    EE_WRITE=10   // address (2 bytes), bytes ->
  }

  public const byte DONE=0, REFUSED=1;
  private const uint MP_WRITE=0, MP_READ=1;
  private static readonly IntPtr INVALID_HANDLE_VALUE=new IntPtr(-1);

  // The driver library is the managed stand-in (stubs/CMpUsbApi.cs), which is its own API object.
  public CMicroChip()
  {
    CMpUsbApi api=CMpUsbApi.load();
    m_dll=GCHandle.ToIntPtr(GCHandle.Alloc(api));
    m_api=GCHandle.ToIntPtr(GCHandle.Alloc(api));
  }

  private CMpUsbApi Api
  {
    get{return m_api==IntPtr.Zero?null:(CMpUsbApi)GCHandle.FromIntPtr(m_api).Target;}
  }

  private void delete(IntPtr api)
  {
    GCHandle.FromIntPtr(api).Free();
    m_api=IntPtr.Zero;
  }

  private void FreeLibrary(IntPtr dll)
  {
    GCHandle.FromIntPtr(dll).Free();
    m_dll=IntPtr.Zero;
  }

  public uint version()
  {
    return Api==null?0:Api.version();
  }

  private unsafe void* open(int vid, int pid, uint direction)
  {
    return (void*)(Api==null?INVALID_HANDLE_VALUE:Api.open(vid, pid, direction));
  }

  public static unsafe byte[] pack(byte code, byte[] data)
  {
    byte[] packet=new byte[data.Length+3];
    packet[0]=code;
    packet[1]=(byte)data.Length;
    Array.Copy(data, 0, packet, 2, data.Length);
    fixed(byte* p=packet) packet[packet.Length-1]=Program.Crc8(p, packet.Length-1);
    return packet;
  }

  /// <summary>
  /// The payload of a packet, null when its length or check byte is wrong.
  /// </summary>
  public static byte[] unpack(byte[] packet, out byte code)
  {
    byte[] data=null;
    code=REFUSED;
    if((packet==null)||(packet.Length<3)||(packet.Length!=packet[1]+3)) return null;
    data=CContainer.Sub(packet, 2, packet[1]);
    if(pack(packet[0], data)[packet.Length-1]!=packet[packet.Length-1]) return null;
    code=packet[0];
    return data;
  }

  /// <summary>
  /// One command to the board and its answer; null when the board is absent, the packet is lost or
  /// refused.
  /// </summary>
  public unsafe byte[] transfer(CMD cmd, params byte[] data)
  {
    byte[] answer=null;
    byte code;
    IntPtr wr=(IntPtr)open(MP_WRITE), rd=(IntPtr)open(MP_READ);

    if((wr!=INVALID_HANDLE_VALUE)&&(rd!=INVALID_HANDLE_VALUE)&&Api.write(wr, pack((byte)cmd, data)))
    {
      answer=unpack(Api.read(rd), out code);
      if(code!=DONE) answer=null;
    }
    if(wr!=INVALID_HANDLE_VALUE) Api.close(wr);
    if(rd!=INVALID_HANDLE_VALUE) Api.close(rd);
    return answer;
  }
}
