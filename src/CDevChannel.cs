/// <summary>
/// Holds three channel configurations, one per MODE. Each carries a bit mask of the settings that
/// mode uses and a DB_DEV_Config array, one entry per device. The constructor builds the masks from
/// the static FLAG_ constants, and ToString(i) formats entry i of cfg according to the mode. cfg is
/// never set here, so it must be assigned before ToString is called.
/// </summary>
public class CDevChannel
{
    public enum MODE
    {
        ALIGN,
        FIXED,
        DYNAMIC
    }

    public class Config
    {
        public static int FLAG_NONE                     = 0;
        public static int FLAG_STANDARD                 = 1 << 0;
        public static int FLAG_FREQ                     = 1 << 1;
        public static int FLAG_BW                       = 1 << 2;
        public static int FLAG_PIN                      = 1 << 3;
        public static int FLAG_TRANSPONDER              = 1 << 4;
        public static int FLAG_POSITION                 = 1 << 5;
        public static int FLAG_POLARIZATION             = 1 << 6;
        /// <summary>
        /// FLAG_POWER is 0, so OR-ing it into a mask sets no bit.
        /// </summary>
        public static int FLAG_POWER                    = 0;
        public static int FLAG_AGC                      = 1 << 8;

        public static int ODU_UB_CSS                    = FLAG_AGC | FLAG_BW | FLAG_FREQ;
        /// <summary>
        /// ODU_UB_ALIGN holds the same bits as ODU_UB_CSS: 256 | 4 | 2 = 262, while ODU_FIXED_FREQ
        /// is 64 | 32 | 16 = 112.
        /// </summary>
        public static int ODU_UB_ALIGN                  = FLAG_AGC | FLAG_BW | FLAG_FREQ;
        public static int ODU_FIXED_FREQ                = FLAG_POLARIZATION | FLAG_POSITION | FLAG_TRANSPONDER;

        public MODE mode;
        public uint flag;
        public uint map;
        public DB_DEV_Config[] cfg;

        public Config(MODE mode)
        {
            this.mode = mode;
            this.map = 0;
            // Worked values: ALIGN and FIXED both give 262 | 112 = 374, since their UB masks
            // match, and DYNAMIC gives 262 | 1 | 8 = 271; the sums are positive, so the uint cast
            // keeps them unchanged.
            switch(mode)
            {
                case MODE.ALIGN:
                    this.flag = (uint)(ODU_UB_ALIGN | ODU_FIXED_FREQ);
                    break;
                case MODE.FIXED:
                    this.flag = (uint)(ODU_UB_CSS | ODU_FIXED_FREQ);
                    break;
                case MODE.DYNAMIC:
                    this.flag = (uint)(ODU_UB_CSS | FLAG_STANDARD | FLAG_PIN);
                    break;
                // Reached only for a MODE value cast from an integer outside the three named
                // values.
                default:
                    this.flag = (uint)FLAG_NONE;
                    break;
            }
        }

        /// <summary>
        /// Requires cfg to be set and i to be a valid index into it. The text starts with the mode
        /// name and index, e.g. "FIXED2", and an entry that is not Available gets nothing more.
        /// FIXED appends both the channel part and the "=&gt;" part, DYNAMIC only the channel part,
        /// and ALIGN the AGC part and the "=&gt;" part.
        /// </summary>
        public string ToString(int i)
        {
            string str = null;

            //-------------------------------------------------
            // show device configurations
            //-------------------------------------------------
            str = mode.ToString() + i;
            bool showCh = false;
            bool showAgc = false;
            bool showDiseqc = false;
            if (cfg[i].Available)
            {
                showCh = (mode == MODE.DYNAMIC) || (mode == MODE.FIXED);
                showAgc = (mode == MODE.ALIGN);
                showDiseqc = (mode == MODE.ALIGN) || (mode == MODE.FIXED);
            }
            if (showCh)
            {
                str += (" = " + cfg[i].Frequency +
                        ", " + cfg[i].Group +
                        ", " + cfg[i].Bandwidth +
                        ", " + cfg[i].Pin);
            }
            if (showAgc)
            {
                str += (" = " + cfg[i].Frequency +
                        ", " + cfg[i].AGC +
                        ", " + cfg[i].Bandwidth);
            }
            if (showDiseqc)
            {
                str += (" => " + cfg[i].Position.ToString() +
                        ", " + cfg[i].Transponder +
                        ", " + cfg[i].Polarization.ToString());
            }
            return str;
        }
    }

    public Config Align;
    public Config Fixed;
    public Config Dynamic;

    public CDevChannel()
    {
        Align = new Config(MODE.ALIGN);
        Fixed = new Config(MODE.FIXED);
        Dynamic = new Config(MODE.DYNAMIC);
    }
}
