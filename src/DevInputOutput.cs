/// <summary>
/// Two data holders: an input pairs an LO with an int map, and an output holds a mask and a legacy
/// flag.
/// </summary>
public class DevInput
{
    public LO Lo;
    public int[] Map;

    public DevInput(LO lo, int[] map)
    {
        Lo = lo;
        Map = map;
    }
}

public class DevOutput
{
    public int Mask;
    public bool Legacy;

    public DevOutput(int mask, bool legacy)
    {
        Mask = mask;
        Legacy = legacy;
    }
}
