/// <summary>
/// Classifies one script token and resolves it to a number. get sorts a token into a variable
/// reference, an integer or boolean constant, an operator or an untyped word, and value turns it
/// into an int against the shared variable table. CNode builds one Param per token.
/// </summary>
public class Param
{
	public enum TYPE
	{
		NONE,
		CSTE,
		VAR,
		OP
	};
	
	public enum OP
	{
		NONE,
		ASSIGN,
		ADD,
		SUB,
		MUL,
		DIV,
		SHIFTR,
		SHIFTL,
		BIT_AND,
		BIT_OR,
		EQUAL,
		NOT_EQ,
		HIGHER,
		HI_EQ,
		LOWER,
		LO_EQ,
		AND, 
		OR
	};
	
	/// <summary>
	/// Returns true when the token at index exists and starts with '$'; a too-short array gives
	/// false.
	/// </summary>
	public static bool isVariable(string[] param, int index)
	{
		if (param.Length < index + 1)
		{
			return false;
		}
		return param[index][0] == '$';
	}
	
	/// <summary>
	/// Tests run in order: '$' prefix, signed decimal, 0x hex, boolean words, then operator
	/// symbols, and anything else is TYPE.NONE. Because the decimal test comes first, "-5" is the
	/// constant -5 while a lone "-" is SUB, and "0x1F" gives 31.
	/// </summary>
	public static Param get(string[] param, int index)
	{
		string str = null;
		
		if (param.Length < index + 1)
		{
			// A missing token yields a TYPE.NONE Param with null text, which value turns into 0.
			return new Param(null);
		}
		else
		{
			str = param[index];
			if (str[0] == '$')
			{
				return new Param(str, str);
			}
			else
			{
				int cste = 0;
				if (int.TryParse(str, System.Globalization.NumberStyles.Integer, null, out cste))
				{
					return new Param(str, cste);
				}
				else if (str.Length > 2 && str[0] == '0' && str[1] == 'x')
				{
					// The prefix must be lowercase 0x; an unparsable rest such as "0xZZ" becomes
					// an untyped word.
					if (int.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out cste))
					{
						return new Param(str, cste);
					}
					else
					{
						return new Param(str);
					}
				}
				else if (str == "on" || str == "true" || str == "yes")
				{
					return new Param(str, true);
				}
				else if (str == "off" || str == "false" || str == "no")
				{
					return new Param(str, false);
				}
				else if (str == "=")
				{
					return new Param(str, OP.ASSIGN);
				}				
				else if (str == "+")
				{
					return new Param(str, OP.ADD);
				}
				else if (str == "-")
				{
					return new Param(str, OP.SUB);
				}				
				else if (str == "*")
				{
					return new Param(str, OP.MUL);
				}				
				else if (str == "/")
				{
					return new Param(str, OP.DIV);
				}				
				else if (str == ">>")
				{
					return new Param(str, OP.SHIFTR);
				}				
				else if (str == "<<")
				{
					return new Param(str, OP.SHIFTL);
				}				
				else if (str == "&")
				{
					return new Param(str, OP.BIT_AND);
				}				
				else if (str == "|")
				{
					return new Param(str, OP.BIT_OR);
				}				
				else if (str == "==")
				{
					return new Param(str, OP.EQUAL);
				}				
				else if (str == "!=")
				{
					return new Param(str, OP.NOT_EQ);
				}				
				else if (str == ">")
				{
					return new Param(str, OP.HIGHER);
				}				
				else if (str == ">=")
				{
					return new Param(str, OP.HI_EQ);
				}				
				else if (str == "<")
				{
					return new Param(str, OP.LOWER);
				}				
				else if (str == "<=")
				{
					return new Param(str, OP.LO_EQ);
				}
				else if (str == "&&")
				{
					return new Param(str, OP.AND);
				}
				else if (str == "||")
				{
					return new Param(str, OP.OR);
				}
				else
				{
					return new Param(str);
				}
			}
		}
	}
	
	public Param(string _str, OP _op)
	{
		type = TYPE.OP;
		cste = 0;
		var = _str;
		op = _op;
	}
	
	public Param(string _str, bool _boolean)
	{
		type = TYPE.CSTE;
		cste = _boolean ? 1 : 0;
		var = _str;
		 op = OP.NONE;
	}
	
	public Param(string _str, int _cste)
	{
		type = TYPE.CSTE;
		cste = _cste;
		var = _str;
		op = OP.NONE;
	}
	
	public Param(string _str, string _var)
	{
		type = TYPE.VAR;
		cste = 0;
		var = _var;
		op = OP.NONE;
	}
	
	public Param(string _str)
	{
		type = TYPE.NONE;
		cste = 0;
		var = _str;
		op = OP.NONE;
	}
	
	public string  value()
	{
		return var;
	}
	
	/// <summary>
	/// Constants return cste, and any other Param with text is looked up by that text, so an
	/// operator or plain word usually misses. A missing key prints a console message and gives 0,
	/// as does null text.
	/// </summary>
	public int value(System.Collections.Generic.Dictionary<string, int> variable)
	{
		if (type == TYPE.CSTE)
			return cste;
		else
		if (var != null)
		{
			try
			{
				return variable[var];
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
				System.Console.WriteLine("Key = \"" + var + "\" is not found.");
			}
		}
		return 0;
	}

	public TYPE type;
	public int cste;
	public string var;
	public OP op;
}
