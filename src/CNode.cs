/// <summary>
/// Base of every script command node. CScript links nodes through Next into the list it runs,
/// calling parse on a line's tokens and later run on the result. Each node keeps its tokens as
/// Param values and uses the shared Global for variables, logging and exit, and it can validate and
/// compute operand-operator chains.
/// </summary>
public abstract class CNode
{
	public CNode Next
	{
		get
		{
			return m_next;
		}
		set { m_next = value; }
	}

    /// <summary>
    /// Token i becomes m_params[i], so index 0 holds the command word; with a null param array
    /// m_params stays null.
    /// </summary>
    protected CNode(Global global, string[] param)
    {
		m_global = global;
		Next = null;		
		if (param != null)
		{
			m_params = new Param[param.Length];
			for (int i = 0; i < param.Length; i++)
			{
				m_params[i] = Param.get(param, i);
			}
		}			
    }

    public abstract CNode parse(string[] param);

    public abstract void run();

    /// <summary>
    /// The line always goes to the console; with Timestamp set, 9:05:07 adds the prefix "[9:05:07]
    /// " with the hour unpadded.
    /// </summary>
    protected void output(string str)
    {
		if (m_global.Timestamp == true)
		{
			System.DateTime dt = System.DateTime.Now;
			int min    = dt.Minute;
			int second = dt.Second;
			
			str = "[" + dt.Hour + ":" + min.ToString("00") + ":" + second.ToString("00") + "] " + str;
		}
		
		System.Console.WriteLine(str);
		if (m_global.Print == true && m_global.StreamWriter != null)
		{
			m_global.StreamWriter.WriteLine(str);
		}
	}
	
	/// <summary>
	/// Tokens from index on must alternate operand and operator and end on an operand, so their
	/// count is odd: for "$a = 1 + $b" from index 2, the three tokens pass.
	/// </summary>
	protected bool checkOperation(int index)
	{
		if (((m_params.Length - index) & 1) == 0)
		{
			return false;
		}
		
		for (int i = index; i < m_params.Length; i++)
		{
			Param param = this[i];
			if (((i - index) & 1) != 0)
			{
				if (param.op == Param.OP.NONE || param.op == Param.OP.ASSIGN)
				{
					return false;
				}
			}
			else if (param.type != Param.TYPE.VAR && param.type != Param.TYPE.CSTE)
			{
				return false;
			}				
		}
		
		return true;
	}
	
	/// <summary>
	/// Folds left to right with no precedence, so 2 + 3 * 4 gives 20. Comparisons, &amp;&amp; and
	/// || yield 1 or 0, an operator with no case leaves the result unchanged, and / by 0 throws
	/// DivideByZeroException.
	/// </summary>
	protected int evaluate(int index)
	{
		int a = 0;
		int b = 0;
		int i = 0;
		System.Collections.Generic.Dictionary<string,int> dict = null;		
		dict = Dict;
		a = m_params[index].value(Dict);		
		for (i = index + 1; i < m_params.Length; i += 2)
		{
			b = m_params[i+1].value(dict);
			switch (m_params[i].op)
			{
				case Param.OP.ADD:
					a = a + b;
					break;
				case Param.OP.SUB:
					a = a - b;
					break;
				case Param.OP.MUL:
					a = a * b;
					break;
				case Param.OP.DIV:
					a = a / b;
					break;
				case Param.OP.SHIFTR:
					a = a >> b;
					break;
				case Param.OP.SHIFTL:
					a = a << b;
					break;
				case Param.OP.BIT_AND:
					a = a & b;
					break;
				case Param.OP.BIT_OR:
					a = a | b;
					break;
				case Param.OP.EQUAL:
					a = a == b ? 1 : 0;
					break;
				case Param.OP.NOT_EQ:
					a = a != b ? 1 : 0;
					break;
				case Param.OP.HIGHER:
					a = a > b ? 1 : 0;
					break;
				case Param.OP.HI_EQ:
					a = a >= b ? 1 : 0;
					break;
				case Param.OP.LOWER:
					a = a < b ? 1 : 0;
					break;
				case Param.OP.LO_EQ:
					a = a <= b ? 1 : 0;
					break;
				case Param.OP.AND:
					a = a != 0 && b != 0 ? 1 : 0;
					break;
				case Param.OP.OR:
					a = a == 0 && b == 0 ? 0 : 1;
					break;
			}
		}
		return a;
	}
	
	
	[System.Runtime.CompilerServices.IndexerName("Params")]
	protected  Param this[int index]
	{
		// Past the end, or with no params at all, an empty TYPE.NONE Param is returned instead of
		// throwing.
		get
		{
			if (m_params == null || index >= m_params.Length)
			{
				return new Param(null);
			}
			else
			{
				return m_params[index];
			}
		}
	}
	
	protected System.Collections.Generic.Dictionary<string, int> Dict
	{
		get
		{
			System.Collections.Generic.Dictionary<string, int> dict = m_global.Dict;
			return dict;
		}
		set { m_global.Dict = value; }	
	}


	/// <summary>Prints every script variable as "name = value".</summary>
	protected void dump()
	{
		foreach (System.Collections.Generic.KeyValuePair<string, int> item in Dict)
			output("  " + item.Key + " = " + item.Value);
	}

	private CNode m_next;
	protected Param[] m_params;
	protected Global m_global;
}
