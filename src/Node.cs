/*
 * Implements the script's command nodes. Each class has a public constructor that builds a
 * prototype with no parameters. Its parse method takes the tokenized command line and either
 * returns a configured node or null when the tokens do not fit. For most commands token 0 is the
 * command word; for an assignment it is the variable. run then carries out the command, reading
 * parameters through the indexer and writing results into the shared variable dictionary Dict
 * under names such as $return, $test, $random, $errno and $pic. Hardware commands go through
 * m_global.Pic, and the script node runs another file with a fresh Dict.
 */
using System;
using System.Collections.Generic;

public class CNodePopup : CNode
{
    private CNodePopup(Global global, string[] param) : base(global, param) { }
    public CNodePopup(Global global) : base(global, null) { }

    /// <summary>
    /// Accepts only the four popup kinds as token 1; the remaining tokens form the message, e.g.
    /// "popup warn disk full" shows "disk full ".
    /// </summary>
    override public CNode parse(string[] param)
    {
        CNode node;

        if ((param.Length > 1) && ((param[1] == "info") || (param[1] == "warn") ||
            (param[1] == "yes/no") || (param[1] == "ok/cancel")))
            node = new CNodePopup(m_global, param);
        else
            node = null;

        return node;
    }

    override public void run()
    {
        // Concatene tous les parametres
        string str = null;
        Param param = null;

        str = "";
        // The message starts at token 2, and each piece is followed by a space, so the text ends
        // with one trailing space; a variable token not yet in Dict is rendered through the
        // parameterless value() instead of a lookup.
        for (int i = 2; i < m_params.Length; i++)
        {
            param = this[i];
            if ((param.type == Param.TYPE.VAR) && Dict.ContainsKey(param.var))
                str += param.value(Dict);
            else
                str += param.value();
            str += " ";
        }

        output("NODE Pop Up " + str);

        if (this[1].value() == "info")
            CPopUp.info(str);
        else if (this[1].value() == "warn")
            CPopUp.warn(str);
        else if (this[1].value() == "yes/no")
        {
            // The answer is stored as 1 for yes and 0 for no so scripts can test $return; info and
            // warn leave $return untouched.
            Dict["$return"] = CPopUp.yesNo(str) ? 1 : 0;
        }
        else if (this[1].value() == "ok/cancel")
        {
            Dict["$return"] = CPopUp.okCancel(str) ? 1 : 0;
        }
    }
}


public class CNodeEcho : CNode
{
    private CNodeEcho(Global global, string[] param)
        : base(global, param)
    {
    }

    public CNodeEcho(Global global)
        : base(global, null)
    {
    }

    /// <summary>
    /// Any token list is accepted, including one with only the command word, which echoes an empty
    /// string.
    /// </summary>
    override public CNode parse(string[] param)
    {
        return new CNodeEcho(m_global, param);
    }

    override public void run()
    {
        // Concatene tous les parametres
        string str = null;
        Param param = null;

        str = "";
        for (int i = 1; i < m_params.Length; i++)
        {
            param = this[i];
            if ((param.type == Param.TYPE.VAR) && Dict.ContainsKey(param.var))
                str += param.value(Dict);
            else
                str += param.value();
            str += " ";
        }

        // Print is forced on only for this one output call and the previous setting is restored
        // afterwards, so echo never changes the log state.
        bool print = m_global.Print;
        m_global.Print = true;
        output(str);
        m_global.Print = print;
    }

}

public class CNodeEmpty : CNode
{
    public CNodeEmpty(Global global) : base(global, null) { }

    /// <summary>
    /// Never yields a node; instances only serve as the placeholder sequence of parsed sequence
    /// nodes.
    /// </summary>
    override public CNode parse(string[] param)
    {
        return null;
    }

    override public void run()
    {
    }
}


public class CNodeExit : CNode
{
    public CNodeExit(Global global) : base(global, null) { }

    /// <summary>
    /// Returns the prototype itself, so every exit command shares this one instance.
    /// </summary>
    override public CNode parse(string[] param)
    {
        return this;

    }

    override public void run()
    {
        output("NODE Exit");
        // Variables are dumped before Exit is raised.
        dump();
        m_global.Exit = true;
    }
}


public class CNodeTest : CNode
{
    private CNodeTest(Global global, string[] param) : base(global, param) { }
    public CNodeTest(Global global) : base(global, null) { }

    override public CNode parse(string[] param)
    {
        CNode node = null;
        CNodeTest nodeTest = null;

        // Needs an even token count, i.e. the command word plus an odd number of operand and
        // operator tokens: "test $a < 3" has four tokens and passes, "test $a <" has three and is
        // rejected.
        if ((param.Length < 2) || ((param.Length & 1) != 0))
        {
            node = null;
        }
        else
        {
            nodeTest = new CNodeTest(m_global, param);

            if (!nodeTest.checkOperation(1))
            {
                node = null;
            }
            else
            {
                node = nodeTest;
            }
        }

        return node;
    }

    override public void run()
    {
        int result = evaluate(1);

        output("NODE Test " + result);

        // Any nonzero expression value is normalized, e.g. an evaluated 7 stores $test = 1.
        Dict["$test"] = (result != 0) ? 1 : 0;
    }
}


// Noeuds qui peuvent avoir une sequence de noeuds a executer
public abstract class CNodeSequence : CNode
{
    /// <summary>
    /// Parsed nodes start with a CNodeEmpty placeholder while prototypes keep null, so only a node
    /// returned from parse has a non-null Sequence.
    /// </summary>
    protected CNode m_seq;

    protected CNodeSequence(Global global, string[] param) : base(global, param) { m_seq = new CNodeEmpty(global); }
    public CNodeSequence(Global global) : base(global, null) { m_seq = null; }

    public CNode Sequence { get { return m_seq; } }
    /// <summary>
    /// The base default is false, so a sequence node that does not override it never reports its
    /// condition as met.
    /// </summary>
    public virtual bool Condition { get { return false; } }

    /// <summary>
    /// Treats the parameters from index 1 onward as one expression.
    /// </summary>
    protected bool parse()
    {
        return checkOperation(1);
    }

    /// <summary>
    /// Evaluates the expression from index 1 and maps any nonzero result to true.
    /// </summary>
    protected bool evaluate()
    {
        return evaluate(1) != 0;
    }
}


public class CNodeRepeat : CNodeSequence
{
    /// <summary>
    /// m_start counts reads of Condition since the last run; m_stop is the repeat count resolved at
    /// run time.
    /// </summary>
    int m_start;
    int m_stop;

    private CNodeRepeat(Global global, string[] param) : base(global, param) { }
    public CNodeRepeat(Global global) : base(global) { }

    /// <summary>
    /// The post-increment makes each read consume one iteration: after run with m_stop = 3, reads
    /// give true, true, true, then false; a zero or negative count gives false at once.
    /// </summary>
    public override bool Condition { get { return m_start++ < m_stop; } }

    override public CNode parse(string[] param)
    {
        Param p = null;

        CNodeRepeat node = new CNodeRepeat(m_global, param);

        p = node[1];
        // The count must be a constant or a variable; it is resolved in run, so a variable's value
        // at execution time is used.
        if ((p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
            return null;
        else
            return node;
    }

    override public void run()
    {
        // Resetting m_start here restarts the count each time the repeat command runs again.
        m_start = 0;
        m_stop = this[1].value(Dict);

        output("NODE Repeat " + m_stop);
    }
}


public class CNodeIf : CNodeSequence
{
    /// <summary>
    /// Armed by run and disarmed by the first read of Condition.
    /// </summary>
    private bool m_condition;

    private CNodeIf(Global global, string[] param)
        : base(global, param) { }

    public CNodeIf(Global global)
        : base(global)
    {
    }

    public override bool Condition
    {
        get
        {
            bool condition;
            int i;

            // True at most once per run: the expression is evaluated again at read time, and
            // m_condition is cleared whatever the outcome, so a second read without a new run
            // returns false even if the expression still holds.
            if (m_condition && evaluate())
                i = 1;
            else
                i = 0;

            condition = i!=0;
            
            m_condition = false;

            return condition;
        }
    }

    override public CNode parse(string[] param)
    {
        CNodeIf node = new CNodeIf(m_global, param);

        CNode result;

        if (node.parse())
            result = node;
        else
            result = null;

        return result;
    }

    override public void run()
    {
        // The expression evaluated here feeds only the log line; Condition evaluates it again, so
        // a variable changed in between changes the outcome.
        m_condition = true;

        output("NODE If " + evaluate());
    }
}


public class CNodeWhile : CNodeSequence
{
    private CNodeWhile(Global global, string[] param)
        : base(global, param)
    {
    }

    public CNodeWhile(Global global)
        : base(global)
    {
    }

    public override bool Condition
    {
        get
        {
            // Re-evaluates the expression on every read, so each read reflects the current
            // variable values.
            return evaluate();
        }
    }

    override public CNode parse(string[] param)
    {
        CNodeWhile node = new CNodeWhile(m_global, param);

        CNode result;

        if (node.parse())
            result = node;
        else
            result = null;

        return result;
    }

    override public void run()
    {
        // Logs the parameterless value of token 1, not the evaluated condition.
        output("NODE While " + this[1].value());
    }
}

public class CNodeLog : CNode
{
    private CNodeLog(Global global, string[] param) : base(global, param) { }
    public CNodeLog(Global global) : base(global, null) { }

    override public CNode parse(string[] param)
    {
        CNode node = null;

        // Exactly one argument, chosen from start, time and stop.
        if (!(
            (param.Length == 2) &&
            ((param[1] == "start") || (param[1] == "time") || (param[1] == "stop"))
            ))
            node = null;
        else
            node = new CNodeLog(m_global, param);

        return node;
    }

    override public void run()
    {
        string cmd = this[1].value();

        if (cmd == "start")
        {
            // Print is switched on before the start message and switched off before the stop
            // message.
            m_global.Print = true;
            output("NODE Log Start");
        }
        else if (cmd == "stop")
        {
            m_global.Print = false;
            output("NODE Log Stop");
        }
        else if (cmd == "time")
        {
            output("NODE Log Time");
            // Timestamp is only ever switched on here; no command in this file clears it.
            m_global.Timestamp = true;
        }
    }

}


public class CNodeRandom : CNode
{
    // Nombre de valeurs passees en parametres de la ligne de commande
    private int m_count;

    /// <summary>
    /// m_count zero marks range mode; in list mode it holds the number of candidate values.
    /// </summary>
    private CNodeRandom(Global global, string[] param) : base(global, param) { m_count = 0; }
    public CNodeRandom(Global global) : base(global, null) { m_count = 0; }

    override public CNode parse(string[] param)
    {
        CNodeRandom node = null;
        bool range;
        int i;

        node = null;
        range = true;

        // The range form needs exactly two bounds; the list form needs at least one value after
        // "in".
        if ((param.Length == 4) && (param[1] == "range"))
        {
            node = new CNodeRandom(m_global, param);
            range = true;

        }
        else if ((param.Length >= 3) && (param[1] == "in"))
        {
            node = new CNodeRandom(m_global, param);
            range = false;

        }
        else
            return null;

        // Every argument must be a constant or a variable; list mode counts them, so "random in 3
        // 7 9" gives m_count = 3.
        for (i = 2; i < param.Length; i++)
        {
            Param p = node[i];
            if ((p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
                return null;

            if (!range)
                node.m_count++;
        }

        return node;
    }

    override public void run()
    {
        int result;
        string str = "";

        result = 0;

        if (m_count == 0)
        {
            int a = this[2].value(Dict);
            int b = this[3].value(Dict);
            // Random.Next excludes the upper bound, so "random range 1 6" yields 1 to 5, and a
            // lower bound greater than the upper one makes Next throw.
            result = m_global.Rand.Next(a, b);
            str = a + " .. " + b;

        }
        else
        {
            // Picks a zero-based index among the m_count values and shifts it by 2 past the
            // command word and "in": with "random in 3 7 9", index 1 returns 7.
            result = m_global.Rand.Next(0, m_count);
            result = this[result + 2].value(Dict);

            for (int i = 2; i < m_params.Length; i++)
                str += this[i].value(Dict) + " ";
        }

        output("NODE Random [" + str + "]: " + result);
        Dict["$random"] = result;
    }
}

public class CNodeVar : CNode
{
    private CNodeVar(Global global, string[] param)
        : base(global, param)
    {
    }

    public CNodeVar(Global global)
        : base(global, null)
    {
    }

    override public CNode parse(string[] param)
    {
        CNode node = null;
        CNodeVar nodeVar = null;

        // Requires an odd count of at least three: the variable, "=", then an odd-length
        // expression, e.g. "$x = $y + 1" has five tokens.
        if ((param.Length < 3) || ((param.Length & 1) == 0))
        {
            node = null;
        }
        else
        {
            nodeVar = new CNodeVar(m_global, param);
            
            if (nodeVar[0].type != Param.TYPE.VAR)
            {
                node = null;
            }
            else if (nodeVar[1].op != Param.OP.ASSIGN)
            {
                node = null;
            }
            else if (!nodeVar.checkOperation(2))
            {
                node = null;
            }
            else
            {
                node = nodeVar;
            }

        }

        return node;
    }

    override public void run()
    {
        // The expression begins at index 2, after the variable and the assignment operator; the
        // result creates or overwrites that variable in Dict.
        int result = evaluate(2);

        output("NODE Variable " + m_params[0].var + " = " + result);
        Dict[m_params[0].var] = result;
    }
}

public class CNodeSleep : CNode
{
    /// <summary>
    /// Milliseconds per unit, fixed by the prototype and copied into each parsed node, so separate
    /// prototypes can serve different units.
    /// </summary>
    int m_scale;

    private CNodeSleep(Global global, int scale, string[] param)
        : base(global, param)
    {
        m_scale = scale;
    }

    public CNodeSleep(Global global, int scale)
        : base(global, null)
    {
        m_scale = scale;
    }

    override public CNode parse(string[] param)
    {
        Param p = null;

        CNodeSleep node = new CNodeSleep(m_global, m_scale, param);

        p = node[1];
        if ((p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
            return null;
        else
            return node;

    }

    override public void run()
    {
        string unit = null;
        int val = this[1].value(Dict);
        // Only affects the log text: 1 prints ms, 1000 prints s, and anything else prints the
        // multiplier, e.g. scale 60000 shows "x60000ms".
        switch (m_scale)
        {
            case 1:
                unit = "ms";
                break;
            case 1000:
                unit = "s";
                break;
            default:
                unit = "x" + m_scale + "ms";
                break;
        }

        output("NODE Sleep " + val + unit);
        // The delay is the scale times the count in milliseconds, e.g. scale 1000 and count 2
        // sleeps 2000 ms, capped at int.MaxValue; the calling thread is blocked for the whole
        // delay.
        System.Threading.Thread.Sleep((int)Math.Min((UInt32)(m_scale * val), int.MaxValue));
    }
}

public class CNodeDiseqc : CNode
{
    /// <summary>
    /// The frame object found by the last run; null until a run finds one.
    /// </summary>
    CFilter m_filter;

    private CNodeDiseqc(Global global, string[] param)
        : base(global, param)
    {
        m_filter = null;
    }

    public CNodeDiseqc(Global global)
        : base(global, null)
    {
        m_filter = null;
    }

    /// <summary>
    /// Reads m_filter, so it needs a prior run that found a frame.
    /// </summary>
    public virtual void onSend(byte[] data)
    {
        output("NODE Diseqc " + m_filter.ToString() + " -> " + CStringConverter.ToHex(data));
    }

    public virtual void onReceive(byte[] data, int size)
    {
        int x;
        x = size;
        output("  " + x + " Bytes : " + CStringConverter.ToHex(data, size));
    }

    public override CNode parse(string[] param)
    {
    	byte value = 0;
        // At least one byte token must follow the command word.
        if (param.Length<=1)
            return null;

        CNodeDiseqc node = new CNodeDiseqc(m_global, param);

        int i;
        for (i=1; i<param.Length; i++)
        {
            // Tokens that CDiseqcFile.parse recognizes are replaced by constant parameters
            // carrying the parsed byte; other tokens keep the parameter built by the base class,
            // so variables and plain numbers still work.
            if (CDiseqcFile.parse(param[i], ref value))
                node.m_params[i] = new Param(param[i], value);
        }
        
        return node;
        
    }

    public override void run()
    {
        // One byte per token after the command word; the cast keeps only each value's low byte.
        byte[] DiseqcString = new byte[m_params.Length-1];

        for (int i=1; i<m_params.Length; i++)
        {
            DiseqcString[i-1] = (byte)this[i].value(Dict);
        }

        // The byte sequence selects the matching frame type; an unknown sequence stores an error
        // code in $errno and sends nothing.
        m_filter = CProbeFilter.find(DiseqcString);
        if (m_filter == null)
        {
            output("NODE Diseqc " + CStringConverter.ToHex(DiseqcString) + "(Frame not supported)\n[ERROR]");
            Dict["$errno"] = -2147467263;
            return;
        }

        // A nonzero result from onAnswer on the programmer's reply counts as failure with a
        // different $errno code; $return is left unchanged on both error paths.
        if (m_filter.onAnswer(m_global.Pic.send_frame(m_filter)) != 0)
        {
            output("[ERROR]");
            Dict["$errno"] = -2147467259;
            return;
        }

        int value=0;
        // The exact type comparison means only these classes give a value; any other frame,
        // including a subclass of one of them, reports 0 in $return.
        if (m_filter.GetType() == typeof(CFrameUbAvail))
            value = (int)((CFrameUbAvail)m_filter).Mask;
        else if (m_filter.GetType() == typeof(CFrameUbInUse))
            value = (int)((CFrameUbInUse)m_filter).Mask;
        else if (m_filter.GetType() == typeof(CFrameUbPin))
            value = (int)((CFrameUbPin)m_filter).Mask;
        else if (m_filter.GetType() == typeof(CFrameUbFreq))
            value = ((CFrameUbFreq)m_filter).Frequency;
        else if (m_filter.GetType() == typeof(CFrameUbSwitches))
            value = ((CFrameUbSwitches)m_filter).Switch;
        else if (m_filter.GetType() == typeof(CFrameGetTemperature))
            value = ((CFrameGetTemperature)m_filter).Temperature;
        else if (m_filter.GetType() == typeof(CFrameGetChannelPower))
            value = (int)((CFrameGetChannelPower)m_filter).Power;
        else if (m_filter.GetType() == typeof(CFrameGetGPADC))
            value = ((CFrameGetGPADC)m_filter).GPADC;
        else if (m_filter.GetType() == typeof(CFrameGetCfgVersion))
            value = (int)((CFrameGetCfgVersion)m_filter).Version;
        else if (m_filter.GetType() == typeof(CFrameGetSwVersion))
            value = (int)((CFrameGetSwVersion)m_filter).Version;
        else if (m_filter.GetType() == typeof(CLornerexGetTemperature))
            value = ((CLornerexGetTemperature)m_filter).Temperature;
        else if (m_filter.GetType() == typeof(CFrameGetOutputPort))
            value = ((CFrameGetOutputPort)m_filter).Port;

        output("[OK]");
        Dict["$return"] = value;
    }
}


public class CNodeFrame : CNode
{
    private CNodeFrame(Global global, string[] param)
        : base(global, param)
    {
    }

    public CNodeFrame(Global global)
        : base(global, null)
    {
    }

    public override CNode parse(string[] param)
    {
        byte value = 0;
        int i;
        Param p = null;

        // Needs two leading values plus at least one byte, e.g. "frame 1 0 E0" has four tokens.
        if (param.Length <= 3)
            return null;

        CNodeFrame node = new CNodeFrame(m_global, param);

        p = node[1];
        if ((p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
            return null;

        p = node[2];
        if ((p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
            return null;

        // The same byte-token substitution as the Diseqc node, applied from index 3 onward.
        for (i = 3; i < param.Length; i++)
        {
            if (CDiseqcFile.parse(param[i], ref value))
                node.m_params[i] = new Param(param[i], value);
        }

        return node;

    }
    public override void run()
    {
        CPic.Frame f = null;

        // The frame size is the number of tokens after the first three; token 2 is passed as the
        // second constructor argument, and token 1 sets toggle when it is nonzero.
        f = new CPic.Frame(m_params.Length - 3, this[2].value(Dict));
        f.init = false;
        f.term = false;
        f.toggle = this[1].value(Dict) != 0;

        for (int i = 3; i < m_params.Length; i++)
        {
            f.send[i - 3] = (byte)this[i].value(Dict);
        }

        output("NODE Frame send(" + f + "), receive(" + f.receive + "), toggle(" + f.toggle + ")");

        // A null reply from send_frame is the only failure check, and nothing is written to Dict.
        if (m_global.Pic.send_frame(f) == null) output("[ERROR]");
        else output("[OK]");
    }
}


public class CNodePic : CNode
{
    /// <summary>
    /// Keyword tables rebuilt in every constructor and consulted by parse.
    /// </summary>
    private CfgArgument[] m_cfgArg;
    private GetArgument[] m_getArg;

    private class CfgArgument
    {
        public string param;
        public string value;
        public CPic.CFG cfg;

        public CfgArgument(string _param, string _value, CPic.CFG _cfg)
        {
            param = _param;
            value = _value;
            cfg = _cfg;
        }
    }

    /// <summary>
    /// The values are distinct bits, but a node only ever holds one of them.
    /// </summary>
    private enum GET
    {
        NOTHING = 0,
        FIRMWARE = 0x1,
        STATUS = 0x2,
        VOLTAGES = 0x4,
        TIMINGS = 0x8,
        POWER = 0x10,
    }

    private class GetArgument
    {
        public string param;
        public CNodePic.GET get;

        public GetArgument(string _param, CNodePic.GET _get)
        {
            param = _param;
            get = _get;
        }
    }

    /// <summary>
    /// parse sets at most one of m_cfg, m_get, m_reset or the timing parameters, and run checks
    /// them in that order.
    /// </summary>
    private CPic.CFG m_cfg;
    private GET m_get;
    private bool m_reset;


    public CNodePic(Global global)
        : base(global, null)
    {
        m_cfg = CPic.CFG.INVALID;
        m_get = GET.NOTHING;
        m_reset = false;

        CfgArgument[] cfgArg = null;
        GetArgument[] getArg = null;

        cfgArg = new CfgArgument[]
        {
            new CfgArgument("voltage",  "0",   CPic.CFG.CFG_SET_0V),
            new CfgArgument("voltage",  "13",  CPic.CFG.CFG_SET_13V),
            new CfgArgument("voltage",  "18",  CPic.CFG.CFG_SET_18V),
            new CfgArgument("22kHz",    "on",  CPic.CFG.CFG_SET_22kHz_ON),
            new CfgArgument("22kHz",    "off", CPic.CFG.CFG_SET_22kHz_OFF),
            new CfgArgument("LNB_loop", "on",  CPic.CFG.CFG_SET_LNB_LOOP_ON),
            new CfgArgument("LNB_loop", "off", CPic.CFG.CFG_SET_LNB_LOOP_OFF)
        };

        m_cfgArg = cfgArg;

        getArg = new GetArgument[]
        {
            new GetArgument("firmware", GET.FIRMWARE),
            new GetArgument("status",   GET.STATUS),
            new GetArgument("voltages", GET.VOLTAGES),
            new GetArgument("timings",  GET.TIMINGS),
            new GetArgument("powered",  GET.POWER)
        };

        m_getArg = getArg;
    }

    override public CNode parse(string[] param)
    {
        // Built with the public constructor, so m_params stays null except in the timing form.
        CNodePic node = new CNodePic(m_global);

        // Test GET conf
        if (param.Length == 2)
        {
            // With two tokens, "timings" means read, while the seven-token form below means write.
            for (int i = 0; i < m_getArg.Length; i++)
            {
                if (param[1] == m_getArg[i].param)
                {
                    node.m_get = m_getArg[i].get;
                    return node;
                }
            }

            if (param[1] == "reset")
            {
                node.m_reset = true;
                return node;
            }
        }

        // Test SET conf
        if (param.Length == 3)
        {
            // Both tokens must match a keyword/value pair exactly, e.g. "voltage 13" selects
            // CFG_SET_13V while "voltage 12" is rejected.
            for (int i = 0; i < m_cfgArg.Length; i++)
            {
                if ((param[1] == m_cfgArg[i].param) && (param[2] == m_cfgArg[i].value))
                {
                    node.m_cfg = m_cfgArg[i].cfg;
                    return node;
                }
            }
        }

        // Test SET timings
        if ((param.Length == 7) && (param[1] == "timings"))
        {
            // Parameters are created here because the node came from the parameterless
            // constructor; tokens 2 to 6 must be constants or variables, giving five timing
            // values.
            node.m_params = new Param[param.Length];
            Param p = null;

            for (int i = 0; i < param.Length; i++)
            {
                p = Param.get(param, i);
                if ((i > 1) && (p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
                    return null;
                else node.m_params[i] = p;
            }

            return node;
        }

        return null;
    }

    override public void run()
    {
        // Stays -1 unless the firmware or power query sets it, and $pic is written only when it is
        // non-negative.
        int value = -1;
        string str = null;
        int[] timings = null;

        if (m_cfg != CPic.CFG.INVALID)
        {
            output("NODE PROG " + m_cfg);
            m_global.Pic.send_cmd(m_cfg);
        }

        else if (m_get != GET.NOTHING)
        {
            output("NODE PROG " + m_get);
            switch (m_get)
            {
                case GET.FIRMWARE:
                    value = m_global.Pic.read_firmware();
                    str = CStringConverter.firmware((ushort)value, '.');
                    break;
                case GET.STATUS:
                    str = m_global.Pic.read_status().ToString();
                    break;
                case GET.VOLTAGES:
                    str = CStringConverter.ToVoltages(m_global.Pic.read_voltages());
                    break;
                case GET.TIMINGS:
                    str = CStringConverter.ToTimings(m_global.Pic.read_timings());
                    break;
                case GET.POWER:
                    value = (m_global.Pic.DevicePowered) ? 1 : 0;
                    // The power state maps to 1 or 0 and to "Plugged" or "NOT Plugged".
                    str = ((value != 0) ? "" : "NOT ") + "Plugged";
                    break;
            }

            output(str);
        }

        else if (m_reset)
        {
            output("NODE PROG Reset");
            m_global.Pic.reset_programmer();
        }

        else
        {
            // Timing values are resolved at run time from token 2 onward, so variables may be
            // used.
            timings = new int[m_params.Length - 2];
            for (int j = 2; j < m_params.Length; j++)
            {
                timings[j - 2] = this[j].value(Dict);
            }

            output("NODE PROG Set Timings   " + CStringConverter.ToTimings(timings));
            m_global.Pic.send_timings(timings);
        }

        if (value >= 0)
            Dict["$pic"] = value;
    }
}


public class CNodeDB : CNode
{
    private CNodeDB(Global global, string[] param)
        : base(global, param)
    {
    }

    public CNodeDB(Global global)
        : base(global, null)
    {
    }

    public override CNode parse(string[] param)
    {
        Param p = null;

        // "load" takes no arguments; the queries take a standard and an index.
        if (param.Length == 2)
        {
            if (param[1] != "load")
                return null;

            return new CNodeDB(m_global, param);
        }
        if (param.Length >= 3)
        {
            if ((param[1] != "available") && (param[1] != "frequency") && (param[1] != "pin"))
                return null;

            CNodeDB node = new CNodeDB(m_global, param);

            p = node[2];
            if ((p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
                return null;

            // Token 3 may be missing, which shows up as type NONE.
            p = node[3];
            if ((p.type != Param.TYPE.NONE) && (p.type != Param.TYPE.CSTE) && (p.type != Param.TYPE.VAR))
                return null;

            return node;
        }
        return null;
    }

    override public void run()
    {
        CDevChannel.Config config = null;

        // Fct : Load
        if (this[1].value() == "load")
        {
            output("NODE DB Load");

            // Clean DB
            for (int i = 0; i < m_global.EN50494.Length; i++)
                m_global.EN50494[i] = null;
            for (int i = 0; i < m_global.EN50607.Length; i++)
                m_global.EN50607[i] = null;

            // Load
            m_global.Probe = m_global.Version.load(m_global.Pic, null);

            // Errors
            if ((m_global.Probe == null) || (m_global.Probe.Devices == null) || (m_global.Probe.Devices.Length == 0))
            {
                Dict["$errno"] = -2147467259;
                m_global.Probe = null;
                return;
            }

            config = m_global.Probe.Devices[0].CurrentChannelConfig;
            if (config == null)
            {
                Dict["$errno"] = -2147467261;
                return;
            }
            // Only a dynamic channel configuration fills the tables; other modes return with empty
            // tables and no error.
            if (config.mode != CDevChannel.MODE.DYNAMIC)
                return;

            // Fill DB
            int i2 = 0;
            UInt32 map;
            // A zero map is treated as all slots free.
            if (config.map != 0)
                map = config.map;
            else
                map = UInt32.MaxValue;

            for (int i = 0; i < config.cfg.Length; i++)
            {
                // Entries must be available and share at least one bit with the probe group.
                if ((!config.cfg[i].Available) || ((config.cfg[i].Group & m_global.Probe.Group) == 0))
                    continue;

                // Standard bit value 2 appends the entry to EN50494 in order; bit value 1 places
                // it in EN50607 at slot Program.FirstBit(map), then clears that bit so the slot is
                // not reused, and once the map is empty further entries are skipped; an entry with
                // both bits lands in both tables.
                if (((byte)config.cfg[i]._Standard & 2) != 0)
                {
                    m_global.EN50494[i2] = config.cfg[i];
                    i2++;
                }

                if ((((byte)config.cfg[i]._Standard & 1) != 0) && (map != 0))
                {
                    int j = (int)Program.FirstBit(map);
                    m_global.EN50607[j] = config.cfg[i];
                    map &= ~(((UInt32)1) << j);
                }

            }

        }

        // Fcts des autres commandes
        else
        {

            // Check si DB chargee
            if (m_global.Probe == null)
            {
                // Queries before a successful load fail with their own $errno.
                Dict["$errno"] = -2147467262;
                return;
            }

            // check parametres
            if ((this[2] == null) || (this[3] == null))
            {
                Dict["$errno"] = -2147024809;
                return;
            }
            DB_DEV_Config[] config_tab = null;
            int standard = this[2].value(Dict);
            // Standard 1 selects the EN50494 table and 2 selects EN50607; any other value fails.
            switch (standard)
            {
                case 1:
                    config_tab = m_global.EN50494;
                    break;

                case 2:
                    config_tab = m_global.EN50607;
                    break;

                default:
                    Dict["$errno"] = -2147024809;
                    return;
            }

            // The index is one-based; 0 is accepted and gives a neutral value.
            int index = this[3].value(Dict);
            if (index > config_tab.Length)
            {
                Dict["$errno"] = -2147024809;
                return;
            }

            output("NODE DB " + this[1].value());
            // "available" stores whatever Program.ConfiguredMask returns for the table and index.
            if (this[1].value() == "available")
                Dict["$return"] = (int)Program.ConfiguredMask(config_tab, index);
            else if (this[1].value() == "frequency")
            {
                int result;
                // For example, "db frequency 1 3" returns EN50494[2].Frequency; an empty slot or
                // index 0 yields 0.
                if (index == 0)
                    result = 0;
                else
                    result = (config_tab[index - 1] != null) ? (int)(config_tab[index - 1].Frequency) : 0;

                Dict["$return"] = result;

            }
            else if (this[1].value() == "pin")
            {
                int result;
                // Yields 256 for index 0 or an empty slot, and otherwise the slot's Pin.
                if (index == 0)
                    result = 256;
                else
                    result = (config_tab[index - 1] != null) ? ((int)config_tab[index - 1].Pin) : 256;

                Dict["$return"] = result;

            }
            else
            {
                Dict["$errno"] = -2147024809;
            }

        }
    }
}


public class CNodeScript : CNode
{
    private string m_filename;

    private CNodeScript(Global global, string filename, string[] param) : base(global, param) { m_filename = filename; }
    public CNodeScript(Global global) : base(global, null) { m_filename = null; }

    override public CNode parse(string[] param)
    {
        System.IO.StreamReader fs = null;
        System.Exception e = null;

        fs = null;

        if (param.Length < 2)
            return null;

        // The path, prefixed with m_global.Path, is also stored on the prototype.
        m_filename = m_global.Path + param[1];

        try
        {
            // Opening the file only checks that it can be read; it is closed at once and just the
            // name is kept for run.
            fs = new System.IO.StreamReader(m_filename);
        }
        catch (System.Exception ee)
        {
            e = ee;
            // On failure the exception is written to the console and the command is rejected.
            System.Console.WriteLine("Exception: ({0})", e);
            return null;
        }
        
        fs.Close();
        return new CNodeScript(m_global, m_filename, param);
    }

    override public void run()
    {
        // Stocke les variables dans un tableau temporaire
        Dictionary<string, int> dict = null;
        // Keeps the caller's variables aside so the called script starts with an empty dictionary.
        dict = Dict;
        Dict = new Dictionary<string, int>();

        Dict["$errno"] = 0;
        // Arguments start at token 2 and are evaluated against the caller's dictionary, e.g.
        // "script sub.txt 5 $x" sets $argc = 2, $argv0 = 5 and $argv1 to the caller's $x.
        Dict["$argc"] = m_params.Length - 2;
        for (int i = 2; i < m_params.Length; i++)
        {
            int i2 = i - 2;
            Dict["$argv" + i2.ToString()] = this[i].value(dict);
        }

        m_global.File = m_filename;
        CScript script = new CScript(m_global, m_filename);

        // Only $return is copied back to the caller; every other variable, including $errno, is
        // discarded with the child dictionary.
        if (Dict.ContainsKey("$return"))
            dict["$return"] = Dict["$return"];

        Dict = dict;
    }
}


public class CNodeDump : CNode
{
    public CNodeDump(Global global) : base(global, null) { }
    override public CNode parse(string[] param)
    {
        // Returns the prototype itself, so every dump command shares this one instance.
        return this;
    }

    override public void run()
    {
        dump();
    }
}
