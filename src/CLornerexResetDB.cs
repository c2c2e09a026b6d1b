/*
 * Builds a reset-default-database request whose parameter byte holds an LNB type in the high
 * nibble and a satellite selection in the low nibble. Each setter rewrites one nibble, keeps the
 * other and places the byte twice in the payload, and check_answer expects an acknowledgement.
 */
using System.ComponentModel;
using System.Windows.Forms;


//
//	Base class
//

public class CLornerexResetDB : CCrcFrame
{
	/// <summary>
	/// The enum numbers are not the wire bits: the Lnb setter maps WIDEBAND to 0x10 and QUATTRO to
	/// 0x20, whatever their numeric values are.
	/// </summary>
	public enum LNB
	{
		DEFAULT = 0,
		WIDEBAND = 2,
		QUATTRO = 1,
	};

	/// <summary>
	/// Declaration order differs from the wire codes; for example, AB is the second member but is
	/// sent as 0x05.
	/// </summary>
	public enum SAT
	{
		DEFAULT,
        AB,
		A,
        B,
        CD,
        C,
		D
	};

	public CLornerexResetDB()
		: base("Reset Default DB", (0xA3), 2, 1)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 10);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 15, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        m_flag = 0x00010000;
	}

	[Category("Properties")]
	public LNB Lnb
	{
		set
		{
			byte tmp;
			
			// Keeping the low nibble preserves Sat: after Sat = C (0x03), setting WIDEBAND gives
			// 0x13.
			tmp = (byte)(m_frame.send[2] & 0x0F);
			
			switch (value)
			{
			    case LNB.WIDEBAND : { tmp = (byte)(tmp | 0x10) ; break; }
                case LNB.QUATTRO  : { tmp = (byte)(tmp | 0x20) ; break; }
			    default           :                               break; 
			}
			
			byte[] value_arr = new byte[2];
            
			value_arr[0] = tmp;
			value_arr[1] = tmp;
			
			setDataBuffer(value_arr);
		}
		get
		{
			// Only 0x10 and 0x20 are recognised in the high nibble; any other pattern reads as
			// DEFAULT.
			switch(m_frame.send[2] & ~0x0F)
			{
			    case 0x10   : return LNB.WIDEBAND;
			    case 0x20   : return LNB.QUATTRO;
			    default     : return LNB.DEFAULT;
			}
		}
	}

	[Category("Properties")]
	public SAT Sat
	{
		set
		{
			byte tmp;
			
			tmp = (byte)(m_frame.send[2] & 0xF0);

			switch (value)
			{
			    case SAT.DEFAULT    :                               break;
			    case SAT.AB         : { tmp = (byte)(tmp | 0x05) ;  break; }
                case SAT.A          : { tmp = (byte)(tmp | 0x01) ;  break; }
                case SAT.B          : { tmp = (byte)(tmp | 0x02) ;  break; }
                case SAT.CD         : { tmp = (byte)(tmp | 0x06) ;  break; }
                case SAT.C          : { tmp = (byte)(tmp | 0x03) ;  break; }
                case SAT.D          : { tmp = (byte)(tmp | 0x04) ;  break; }
			}
			
			byte[] value_arr = new byte[2];
			
			value_arr[0] = tmp;
			value_arr[1] = tmp;
			
			setDataBuffer(value_arr);
		}
		get
		{
		    switch(m_frame.send[2] & 0x0F)
			{
			    case 0x01   : return SAT.A;
			    case 0x02   : return SAT.B;
			    case 0x03   : return SAT.C;
			    case 0x04   : return SAT.D;
			    case 0x05   : return SAT.AB;
			    case 0x06   : return SAT.CD;
			    default     : return SAT.DEFAULT;
			}
		}
	}

	override protected int check_answer(byte[] answer)
	{
		return check_ack(answer);
	}
};
