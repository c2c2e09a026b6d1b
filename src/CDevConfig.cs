/// <summary>
/// Plain settings record for a device: the input selection as INPUT bit flags, the channel mode,
/// the output kind and paired Enable/value booleans, plus two static masks to test Input against.
/// </summary>
public class CDevConfig
{
    //----------------------------------------
    // DevConfig
    //----------------------------------------
    public enum INPUT : uint
    {
        UNKNOWN     = 0,
        QUATTRO_A   = (1 << 0),
        QUATTRO_B   = (1 << 1),
        QUATTRO_C   = (1 << 2),
        QUATTRO_D   = (1 << 3),
        QUATTRO_ABCD= (QUATTRO_A | QUATTRO_B | QUATTRO_C | QUATTRO_D),
        WIDEBAND_AB = (1 << 4),
        WIDEBAND_CD = (1 << 5)
    }

    public enum OUTPUT : int
    {
        INDEPENDENT = 0,
        SHARED      = 1,
        LEGACY      = 2
    }

    public INPUT Input;
    public CDevChannel.MODE Mode;
    public OUTPUT Output;
    public bool Chained;
    public bool EnableLegacy;
    public bool Legacy;
    public bool EnableRemap;
    public bool Remap;
    public bool EnableDlnb;
    public bool Dlnb;

    public CDevConfig()
    {
    }

    //----------------------------------------
    // device configuration tool mask
    //----------------------------------------
    public static int MASK_QUATTRO  = (int)(INPUT.QUATTRO_ABCD);
    /// <summary>
    /// MASK_QUATTRO is 15 (bits 0 to 3) and MASK_WIDEBAND is 16 | 32 = 48; the masks share no bit,
    /// so Input &amp; mask tells the two input kinds apart.
    /// </summary>
    public static int MASK_WIDEBAND = (int)(INPUT.WIDEBAND_AB | INPUT.WIDEBAND_CD);
}
