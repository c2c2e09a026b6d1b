/*
 * Pulls specific command sequences out of a loaded list request. Both methods walk the entries
 * after the list head in order and stop at the first match. Config rebuilds a data block from
 * NVRAM write frames, and Dlnb returns the entry that holds a complete configuration sequence.
 */
using System;

public class CRequestParser
{
    public static byte[] Config(CRequest req)
    {
        CFilter cfilter = null;
        int size;
        byte[] fwarray;
        CFilter confirm = null;
        COMPRESSION comp = default(COMPRESSION);
        fwarray = null;

        if ((req == null) || (req.Type != CRequest.TYPE.LIST))
            return null;

        for (req = req.Next; req != null; req = req.Next)
        {
            cfilter = req.Filter;
            confirm = null;
            while (cfilter != null)
            {
                // An enter frame picks the compression and marks its next filter as the start of
                // the write data. comp is not reset between entries.
                if (cfilter.GetType() == typeof(CNvramEnterPersoWo))
                {
                    comp = COMPRESSION.NONE;
                    confirm = cfilter.Next;
                }
                else if (cfilter.GetType() == typeof(CNvramEnterPersoWoRle))
                {
                    comp = COMPRESSION.RLE;
                    confirm = cfilter.Next;
                }

                // The confirm frame's Length sizes the buffer. Writes are then gathered from the
                // marked start to the end of the chain, not just up to the confirm. For example,
                // Length 100 with two 64-byte writes returns null on the second.
                if ((confirm != null) && (cfilter.GetType() == typeof(CNvramConfirm)))
                {
                    CNvramWrite w = null;
                    int count = 0;
                    int val;
                    size = ((CNvramConfirm)cfilter).Length;

                    fwarray = new byte[size];

                    for (cfilter = confirm; cfilter != null; cfilter = cfilter.Next)

                        if (cfilter.GetType() == typeof(CNvramWrite))
                        {
                            w = (CNvramWrite)cfilter;
                            if (count + w.Length > size)
                                return null;
                            val = CContainer.Copy(w.Data, fwarray, count);
                            count = count + val;
                        }
                    Array.Resize(ref fwarray, count);
                    if (comp == COMPRESSION.RLE)
                    {
                        fwarray = CRle.decode(fwarray);
                    }

                    return fwarray;

                }

                cfilter = cfilter.Next;
            }

        }
        return null;

    }

    public static CRequest Dlnb(CRequest req)
    {
        CFilter f = null;
        int size = 0;
        CFrameDlnbCfgRequest Dlnbcfg = null;

        if ((req == null) || (req.Type != CRequest.TYPE.LIST))
            return null;

        for (req = req.Next; req != null; req = req.Next)
        {
            f = req.Filter;

            if ((f != null) && (f.GetType() == typeof(CFrameDlnbCfgRequest)))
            {
                f = f.Next;

                size = 0;
                while ((f != null) && (f.GetType() == typeof(CFrameDlnbConfig)))
                {
                    f = f.Next;
                    size++;
                }

                // The request frame must be followed by config frames and then a commit that ends
                // the chain, and Packets must equal the config count, e.g. Packets 3 with three
                // configs.
                if ((f != null) && (f.Next == null) && (f.GetType() == typeof(CFrameDlnbCommit)))
                {
                    Dlnbcfg = (CFrameDlnbCfgRequest)req.Filter;
                    if (Dlnbcfg.Packets == size)
                        return req;
                }
            }
        }
        return null;
    }
}
