/// <summary>
/// Builds a write request as a chain linked through Next. The chain is an enter filter chosen by
/// compression, then CNvramWrite filters built with a chunk size of 16, then a closing
/// CNvramConfirm. A compression value with no case returns null.
/// </summary>
public class CDeviceWriter
{
    public static CRequest Config(COMPRESSION compression, byte[] db)
    {
        CRequest retval = null;
        int count = 0;
        CFilter filter = null, add_on;
        CNvramWrite wr = null;

        filter = null;
        switch (compression)
        {
            case COMPRESSION.NONE: 
                filter = new CNvramEnterPersoWo(0);
                break;
            case COMPRESSION.RLE:
                filter = new CNvramEnterPersoWoRle(0);
                // The data is replaced by its encoded form, so both the writes and the confirmed
                // length use the encoded bytes.
                db = CRle.encode(db);
                break;
        }
        if (filter == null)
            goto finish;

        retval = new CRequest(filter);

        while (count != db.Length)
        {
            wr = new CNvramWrite(db, count, 16);
            filter.Next = wr;
            count += wr.Length;
            filter = wr;
        }

        add_on = new CNvramConfirm(db.Length);
        filter.Next = add_on;

    finish:
        return (retval);
    }
}
