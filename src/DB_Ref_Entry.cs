/*
 * Holds one named list of DB_Ref_Transponder records with a Locked flag, and builds two ready-made
 * entries: "None" with no transponders, and a 112-record Astra list. Each factory call constructs
 * a fresh entry and array, so changing one returned entry leaves later calls unaffected. The
 * constructor starts every entry unlocked with an empty array, and both factories then set Locked
 * to true.
 */
using System;

/// <summary>
/// Serializable covers the three public fields; DB_Ref_Transponder must also be serializable for an
/// entry to be serialized together with its list.
/// </summary>
[Serializable]
public class DB_Ref_Entry
{
    public DB_Ref_Entry(string description)
    {
        Description = description;
        Locked = false;
        // An empty array rather than null lets callers read Transponders.Length or loop over it on
        // any new entry without a null check.
        Transponders = new DB_Ref_Transponder[0];
    }

    public string Description;
    public bool Locked;
    /// <summary>
    /// Astra() fills every slot of its 112-element array, so Length equals the number of records
    /// there.
    /// </summary>
    public DB_Ref_Transponder[] Transponders;

    public override string ToString()
    {
        // A null Description gives an empty string, so ToString never returns null.
        return (Description != null) ? Description : "";
    }

    /// <summary>
    /// Gives a locked entry named "None" whose Transponders stays the empty array set by the
    /// constructor.
    /// </summary>
    public static DB_Ref_Entry Empty()
    {
        DB_Ref_Entry entry = null;

        #region Empty

        entry = new DB_Ref_Entry("None");
        // Locked is set after construction because the constructor always starts it as false.
        entry.Locked = true;

        #endregion

        return entry;
    }

    /// <summary>
    /// The description text is fixed here, and ToString returns it, so it is what a caller sees
    /// when the entry is shown as a string.
    /// </summary>
    public static DB_Ref_Entry Astra()
    {
        DB_Ref_Entry entry = null;

        #region Astra

        DB_Ref_Transponder[] t = null;
        entry = new DB_Ref_Entry("ASTRA 1KR/1L/1M/1N (19.2E)");
        entry.Locked = true;
        // The size here must equal the highest index written plus one. Indexes 0 through 111 fill
        // all 112 slots, so adding a record means raising this count as well.
        t = new DB_Ref_Transponder[112];
        // Records are in ascending order of the first argument, from 10729 at t[0] to 12728 at
        // t[111]. Inserting a record while keeping that order means renumbering every index after
        // it.
        t[0] = new DB_Ref_Transponder(10729, 22000, 35, POLARIZATION.VERTICAL);
        t[1] = new DB_Ref_Transponder(10744, 22000, 35, POLARIZATION.HORIZONTAL);
        t[2] = new DB_Ref_Transponder(10758, 22000, 35, POLARIZATION.VERTICAL);
        // t[3] is the first record whose third argument is 20; the others with 20 are t[20],
        // t[32], t[88] and t[110].
        t[3] = new DB_Ref_Transponder(10773, 22000, 20, POLARIZATION.HORIZONTAL);
        // Only vertical and horizontal are used in this list, alternating in frequency order.
        t[4] = new DB_Ref_Transponder(10788, 22000, 35, POLARIZATION.VERTICAL);
        t[5] = new DB_Ref_Transponder(10803, 22000, 35, POLARIZATION.HORIZONTAL);
        t[6] = new DB_Ref_Transponder(10818, 22000, 35, POLARIZATION.VERTICAL);
        t[7] = new DB_Ref_Transponder(10832, 22000, 35, POLARIZATION.HORIZONTAL);
        t[8] = new DB_Ref_Transponder(10847, 22000, 35, POLARIZATION.VERTICAL);
        // t[9] keeps the vertical polarization of t[8]. The order follows the first argument, so
        // neighbours can share a polarization, as at t[27]/t[28], t[39]/t[40], t[47]/t[48] and
        // t[53]/t[54].
        t[9] = new DB_Ref_Transponder(10876, 22000, 35, POLARIZATION.VERTICAL);
        t[10] = new DB_Ref_Transponder(10891, 22000, 35, POLARIZATION.HORIZONTAL);
        t[11] = new DB_Ref_Transponder(10906, 22000, 35, POLARIZATION.VERTICAL);
        t[12] = new DB_Ref_Transponder(10921, 22000, 35, POLARIZATION.HORIZONTAL);
        t[13] = new DB_Ref_Transponder(10936, 22000, 35, POLARIZATION.VERTICAL);
        t[14] = new DB_Ref_Transponder(10964, 22000, 35, POLARIZATION.HORIZONTAL);
        t[15] = new DB_Ref_Transponder(10979, 22000, 35, POLARIZATION.VERTICAL);
        t[16] = new DB_Ref_Transponder(10994, 22000, 35, POLARIZATION.HORIZONTAL);
        t[17] = new DB_Ref_Transponder(11038, 22000, 35, POLARIZATION.VERTICAL);
        t[18] = new DB_Ref_Transponder(11053, 22000, 35, POLARIZATION.HORIZONTAL);
        t[19] = new DB_Ref_Transponder(11068, 22000, 35, POLARIZATION.VERTICAL);
        t[20] = new DB_Ref_Transponder(11082, 22000, 20, POLARIZATION.HORIZONTAL);
        t[21] = new DB_Ref_Transponder(11097, 22000, 35, POLARIZATION.VERTICAL);
        t[22] = new DB_Ref_Transponder(11112, 22000, 35, POLARIZATION.HORIZONTAL);
        t[23] = new DB_Ref_Transponder(11127, 22000, 35, POLARIZATION.VERTICAL);
        t[24] = new DB_Ref_Transponder(11141, 22000, 35, POLARIZATION.HORIZONTAL);
        t[25] = new DB_Ref_Transponder(11156, 22000, 35, POLARIZATION.VERTICAL);
        t[26] = new DB_Ref_Transponder(11171, 22000, 35, POLARIZATION.HORIZONTAL);
        t[27] = new DB_Ref_Transponder(11186, 22000, 35, POLARIZATION.VERTICAL);
        t[28] = new DB_Ref_Transponder(11229, 22000, 35, POLARIZATION.VERTICAL);
        t[29] = new DB_Ref_Transponder(11244, 22000, 35, POLARIZATION.HORIZONTAL);
        t[30] = new DB_Ref_Transponder(11259, 22000, 35, POLARIZATION.VERTICAL);
        t[31] = new DB_Ref_Transponder(11273, 22000, 35, POLARIZATION.HORIZONTAL);
        t[32] = new DB_Ref_Transponder(11288, 22000, 20, POLARIZATION.VERTICAL);
        t[33] = new DB_Ref_Transponder(11303, 22000, 35, POLARIZATION.HORIZONTAL);
        t[34] = new DB_Ref_Transponder(11318, 22000, 35, POLARIZATION.VERTICAL);
        t[35] = new DB_Ref_Transponder(11332, 22000, 35, POLARIZATION.HORIZONTAL);
        t[36] = new DB_Ref_Transponder(11347, 22000, 35, POLARIZATION.VERTICAL);
        t[37] = new DB_Ref_Transponder(11362, 22000, 35, POLARIZATION.HORIZONTAL);
        t[38] = new DB_Ref_Transponder(11377, 22000, 35, POLARIZATION.VERTICAL);
        t[39] = new DB_Ref_Transponder(11391, 22000, 35, POLARIZATION.HORIZONTAL);
        t[40] = new DB_Ref_Transponder(11421, 22000, 35, POLARIZATION.HORIZONTAL);
        t[41] = new DB_Ref_Transponder(11436, 22000, 35, POLARIZATION.VERTICAL);
        t[42] = new DB_Ref_Transponder(11464, 22000, 35, POLARIZATION.HORIZONTAL);
        t[43] = new DB_Ref_Transponder(11479, 22000, 35, POLARIZATION.VERTICAL);
        t[44] = new DB_Ref_Transponder(11494, 22000, 35, POLARIZATION.HORIZONTAL);
        t[45] = new DB_Ref_Transponder(11509, 22000, 35, POLARIZATION.VERTICAL);
        t[46] = new DB_Ref_Transponder(11523, 22000, 35, POLARIZATION.HORIZONTAL);
        t[47] = new DB_Ref_Transponder(11538, 22000, 35, POLARIZATION.VERTICAL);
        t[48] = new DB_Ref_Transponder(11568, 22000, 35, POLARIZATION.VERTICAL);
        t[49] = new DB_Ref_Transponder(11582, 22000, 35, POLARIZATION.HORIZONTAL);
        t[50] = new DB_Ref_Transponder(11597, 22000, 35, POLARIZATION.VERTICAL);
        t[51] = new DB_Ref_Transponder(11612, 22000, 35, POLARIZATION.HORIZONTAL);
        t[52] = new DB_Ref_Transponder(11627, 22000, 35, POLARIZATION.VERTICAL);
        t[53] = new DB_Ref_Transponder(11641, 22000, 35, POLARIZATION.HORIZONTAL);
        t[54] = new DB_Ref_Transponder(11671, 22000, 35, POLARIZATION.HORIZONTAL);
        t[55] = new DB_Ref_Transponder(11686, 22000, 35, POLARIZATION.VERTICAL);
        // From t[56], where the first argument reaches 11720, the second argument changes from
        // 22000 to 27500, and 27500 stays the usual value up to t[95].
        t[56] = new DB_Ref_Transponder(11720, 27500, 35, POLARIZATION.HORIZONTAL);
        t[57] = new DB_Ref_Transponder(11739, 27500, 35, POLARIZATION.VERTICAL);
        t[58] = new DB_Ref_Transponder(11758, 27500, 35, POLARIZATION.HORIZONTAL);
        t[59] = new DB_Ref_Transponder(11778, 27500, 35, POLARIZATION.VERTICAL);
        t[60] = new DB_Ref_Transponder(11798, 27500, 35, POLARIZATION.HORIZONTAL);
        // 29700 appears only with 25 as the third argument, at t[61], t[65], t[71], t[75], t[77],
        // t[79], t[81], t[83], t[85], t[87] and t[93], and all of these are vertical.
        t[61] = new DB_Ref_Transponder(11817, 29700, 25, POLARIZATION.VERTICAL);
        t[62] = new DB_Ref_Transponder(11836, 27500, 35, POLARIZATION.HORIZONTAL);
        t[63] = new DB_Ref_Transponder(11856, 27500, 35, POLARIZATION.VERTICAL);
        t[64] = new DB_Ref_Transponder(11876, 27500, 35, POLARIZATION.HORIZONTAL);
        t[65] = new DB_Ref_Transponder(11895, 29700, 25, POLARIZATION.VERTICAL);
        t[66] = new DB_Ref_Transponder(11914, 27500, 35, POLARIZATION.HORIZONTAL);
        t[67] = new DB_Ref_Transponder(11934, 27500, 35, POLARIZATION.VERTICAL);
        t[68] = new DB_Ref_Transponder(11954, 27500, 35, POLARIZATION.HORIZONTAL);
        t[69] = new DB_Ref_Transponder(11973, 27500, 35, POLARIZATION.VERTICAL);
        t[70] = new DB_Ref_Transponder(11992, 27500, 35, POLARIZATION.HORIZONTAL);
        t[71] = new DB_Ref_Transponder(12012, 29700, 25, POLARIZATION.VERTICAL);
        t[72] = new DB_Ref_Transponder(12032, 27500, 35, POLARIZATION.HORIZONTAL);
        t[73] = new DB_Ref_Transponder(12051, 27500, 35, POLARIZATION.VERTICAL);
        t[74] = new DB_Ref_Transponder(12070, 27500, 35, POLARIZATION.HORIZONTAL);
        t[75] = new DB_Ref_Transponder(12090, 29700, 25, POLARIZATION.VERTICAL);
        t[76] = new DB_Ref_Transponder(12110, 27500, 35, POLARIZATION.HORIZONTAL);
        t[77] = new DB_Ref_Transponder(12129, 29700, 25, POLARIZATION.VERTICAL);
        t[78] = new DB_Ref_Transponder(12148, 27500, 35, POLARIZATION.HORIZONTAL);
        t[79] = new DB_Ref_Transponder(12168, 29700, 25, POLARIZATION.VERTICAL);
        t[80] = new DB_Ref_Transponder(12188, 27500, 35, POLARIZATION.HORIZONTAL);
        t[81] = new DB_Ref_Transponder(12207, 29700, 25, POLARIZATION.VERTICAL);
        t[82] = new DB_Ref_Transponder(12226, 27500, 35, POLARIZATION.HORIZONTAL);
        t[83] = new DB_Ref_Transponder(12246, 29700, 25, POLARIZATION.VERTICAL);
        t[84] = new DB_Ref_Transponder(12266, 27500, 35, POLARIZATION.HORIZONTAL);
        t[85] = new DB_Ref_Transponder(12285, 29700, 25, POLARIZATION.VERTICAL);
        t[86] = new DB_Ref_Transponder(12304, 27500, 35, POLARIZATION.HORIZONTAL);
        t[87] = new DB_Ref_Transponder(12324, 29700, 25, POLARIZATION.VERTICAL);
        // t[88] is the only record with 30000 as its second argument, and it pairs that with 20.
        t[88] = new DB_Ref_Transponder(12344, 30000, 20, POLARIZATION.HORIZONTAL);
        t[89] = new DB_Ref_Transponder(12363, 27500, 35, POLARIZATION.VERTICAL);
        t[90] = new DB_Ref_Transponder(12382, 27500, 35, POLARIZATION.HORIZONTAL);
        t[91] = new DB_Ref_Transponder(12402, 27500, 35, POLARIZATION.VERTICAL);
        t[92] = new DB_Ref_Transponder(12422, 27500, 35, POLARIZATION.HORIZONTAL);
        t[93] = new DB_Ref_Transponder(12441, 29700, 25, POLARIZATION.VERTICAL);
        t[94] = new DB_Ref_Transponder(12460, 27500, 35, POLARIZATION.HORIZONTAL);
        t[95] = new DB_Ref_Transponder(12480, 27500, 35, POLARIZATION.VERTICAL);
        // From t[96] to the end the second argument returns to 22000, and polarization strictly
        // alternates horizontal then vertical, so within this range every vertical record sits at
        // an odd index.
        t[96] = new DB_Ref_Transponder(12515, 22000, 35, POLARIZATION.HORIZONTAL);
        t[97] = new DB_Ref_Transponder(12522, 22000, 35, POLARIZATION.VERTICAL);
        t[98] = new DB_Ref_Transponder(12545, 22000, 35, POLARIZATION.HORIZONTAL);
        t[99] = new DB_Ref_Transponder(12552, 22000, 35, POLARIZATION.VERTICAL);
        t[100] = new DB_Ref_Transponder(12574, 22000, 35, POLARIZATION.HORIZONTAL);
        t[101] = new DB_Ref_Transponder(12581, 22000, 35, POLARIZATION.VERTICAL);
        t[102] = new DB_Ref_Transponder(12604, 22000, 35, POLARIZATION.HORIZONTAL);
        t[103] = new DB_Ref_Transponder(12610, 22000, 35, POLARIZATION.VERTICAL);
        t[104] = new DB_Ref_Transponder(12633, 22000, 35, POLARIZATION.HORIZONTAL);
        t[105] = new DB_Ref_Transponder(12640, 22000, 35, POLARIZATION.VERTICAL);
        t[106] = new DB_Ref_Transponder(12663, 22000, 35, POLARIZATION.HORIZONTAL);
        t[107] = new DB_Ref_Transponder(12670, 22000, 35, POLARIZATION.VERTICAL);
        t[108] = new DB_Ref_Transponder(12692, 22000, 35, POLARIZATION.HORIZONTAL);
        t[109] = new DB_Ref_Transponder(12699, 22000, 35, POLARIZATION.VERTICAL);
        // t[110] is the only record with 23500 as its second argument.
        t[110] = new DB_Ref_Transponder(12722, 23500, 20, POLARIZATION.HORIZONTAL);
        t[111] = new DB_Ref_Transponder(12728, 22000, 35, POLARIZATION.VERTICAL);
        // The filled array replaces the empty one set by the constructor.
        entry.Transponders = t;

        #endregion

        return entry;
    }
}
