/*
 * Plain data row for the status of one UB. It holds a label, three images for the available, used
 * and protected states, a frequency and a switch count. Every value is stored and returned without
 * checks or events.
 */
using System.Drawing;

public class DB_UB_Status
{
	private string _UB;

	private Image _Available;

	private Image _Used;

	private Image _Protected;

	private int _Frequency;

	private int _Switches;

	public string UB
	{
		get
		{
			return _UB;
		}
		set
		{
			_UB = value;
		}
	}

	public Image Available
	{
		get
		{
			return _Available;
		}
		set
		{
			_Available = value;
		}
	}
	
	public Image Used
	{
		get
		{
			return _Used;
		}
		set
		{
			_Used = value;
		}
	}

	public Image Protected
	{
		get
		{
			return _Protected;
		}
		set
		{
			_Protected = value;
		}
	}

	public int Frequency
	{
		get
		{
			return _Frequency;
		}
		set
		{
			_Frequency = value;
		}
	}

	public int Switches
	{
		get
		{
			return _Switches;
		}
		set
		{
			_Switches = value;
		}
	}
}
