/*
 * Reads device memory over the PIC link in chunks. Each routine enters a read mode at an offset,
 * repeats CNvramRead for the bytes still missing, then always ends the burst and reports
 * completion. Config returns the raw bytes. BurnIn and LongTermLog first read a fixed header and
 * then hand each chunk to the CBurnIn or CLongTermLog held in Params.
 */
using System;

public class CDeviceReader
{
    public class Params
    {
        public CProgress.CAtom Progress;
        public CBurnIn BurnIn;
        public Action<CLongTermLog[]> LongTermLog;
        public CLongTermLog[] LTL;
        public int Index;
        public void OnProgress(int step, int count)
        {
            // A zero count is skipped so there is no division by zero; step 300 of count 1200
            // gives 25.
            if (count != 0 && Progress != null)
                Progress.Percent = (uint)(step * 100 / count);
        }
        public void OnLongTermLog() { if (LongTermLog != null) LongTermLog(LTL); }
    }

    public static byte[] Config(CPic pic, int offset, int size, Params @params)
    {
        int count = 0; 
        CNvramRead rd = null;
        byte[] data = new byte[size];

        count = 0;
        @params.OnProgress(0, size);

        if (pic.send_frame(new CNvramEnterPersoRo(offset)) == null)
            goto finish;

        rd = new CNvramRead();
        while (count != size)
        {
            // Asks for all remaining bytes. The device may return fewer, so the loop repeats until
            // count reaches size.
            rd.Count = size - count;
            if (rd.onAnswer(pic.send_frame(rd)) != 0)
                break;
            // A copy of zero bytes stops the loop instead of letting it spin forever.
            if (CContainer.Copy(rd.Data, data, count) == 0)
                break;
            count += rd.Data.Length;
            @params.OnProgress(count, size);
        }
    finish:
        pic.burst_term();
        @params.OnProgress(size, size);
        // A short or failed read yields null rather than a partly filled array.
        return (count == size ? data : null);
    }

    public static void BurnIn(CPic pic, int offset, int size, Params @params)
    {
        CNvramRead rd = null;

        @params.OnProgress(0, size);
        if (pic.send_frame(new CNvramEnterProgRo(offset)) == null)
            goto finish;

        rd = new CNvramRead();

        rd.Count = CBurnIn.HEADER_SIZE;
        if (rd.onAnswer(pic.send_frame(rd)) != 0)
            goto finish;
        // The header's bytes are taken out of size, so the sample buffer and the progress count
        // cover only the rest.
        size -= rd.Data.Length;
        if (@params.BurnIn.setHeader(rd.Data, size) == false)
            goto finish;

        for (int i = 0; i < size; )
        {
            rd.Count = size - i;
            if (rd.onAnswer(pic.send_frame(rd)) != 0)
                break;
            // False means the end marker was found.
            if (@params.BurnIn.add(rd.Data) == false)
                break;
            i += rd.Data.Length;
            @params.OnProgress(i, size);
        }

    finish:
        pic.burst_term();
        @params.OnProgress(size, size);
    }

    public static void LongTermLog(CPic pic, int offset, int size, Params @params)
    {
        CNvramRead rd = null;
        int count = 0;
        CLongTermLog ltl = @params.LTL[@params.Index];

        @params.OnProgress(0, size);
        if (pic.send_frame(new CNvramEnterProgRo(offset)) == null)
            goto finish;

        rd = new CNvramRead();

        rd.Count = CLongTermLog.HEADER_SIZE;
        if (rd.onAnswer(pic.send_frame(rd)) != 0)
            goto finish;
        size -= rd.Data.Length;
        if (ltl.setHeader(rd.Data, size) == false)
            goto finish;

        for (int i = 0; i < size; )
        {
            rd.Count = size - i;
            if (rd.onAnswer(pic.send_frame(rd)) != 0)
                break;
            // Unlike BurnIn, progress and the callback run before the stop check, so the listener
            // also sees the chunk that holds the end marker.
            bool more = ltl.add(rd.Data);
            i += rd.Data.Length;
            @params.OnProgress(i, size);
            @params.OnLongTermLog();
            if (more == false)
                break;
        }

    finish:
        pic.burst_term();
        @params.OnProgress(size, size);
    }
}
