/*
 * Turns a file of byte lines into a tree of requests. find picks a group of frame parsers from the
 * first byte of one line and returns the first parser that accepts it, so the order of tries
 * decides which type wins. load reads lines one at a time, passes each to find, and chains the
 * resulting filters into numbered requests. Bits of each filter's Flag open and close requests and
 * switch on a burst mode, where extra write lines are linked without going through find.
 */
using System;

public class CProbeFilter
{
    public static CFilter find(byte[] data)
    {
        CFilter filter = null;

        // Null or empty input gives null here, and a null line from load arrives this way too.
        if (data == null || data.Length == 0)
            filter = null;
        else
        {
            if ((data[0] & 0xF0) == 0x40)
            {
                //Diseq normal
                filter = CFrameDlnbCfgRequest.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDlnbConfig.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDlnbCommit.fromArray(data);
                if (filter != null)
                    return filter;
            }

            // A first byte of exactly 0x7F shares its high nibble with the 0x70 group, but the
            // else-if keeps such lines away from those parsers, so only the NVRAM parsers are
            // tried for it.
            if (data[0] == 0x7F)
            {
                //NVRAM autonomo, direccion en xxx + 35's
                filter = CNvramEnterPersoWo.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramEnterPersoRo.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramEnterProgWo.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramEnterProgRo.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramEnterPersoWoRle.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramEnterProgWoLz.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramEnterProgWoLzBurst.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramWrite.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramConfirm.fromArray(data);
                if (filter != null)
                    return filter;
            }
            else if ((data[0] & 0xF0) == 0x70)
            {
                filter = CFrameUbAvail.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameUbPin.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameUbInUse.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameUbFreq.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameUbSwitches.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFramePowerOffII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameSwitchOnCwCenterII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameSwitchOnCwCenter20MHZII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameSwitchAllOnII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameChannelChangeII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDiseqcBurstDisLoII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDiseqcBurstDisHiII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDiseqcBurstEvenHiII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDiseqcBurstEvenLoII.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameDiseqcBurstPosHiII.fromArray(data);
                if (filter != null)
                    return filter;
            }

            if ((data[0] & 0xF0) == 0x90)
            {
                filter = CFrameGetTemperature.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameGetChannelPower.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameGetGPADC.fromArray(data);
                if (filter != null)
                    return filter;
            }

            if ((data[0] & 0xF0) == 0xA0)
            {
                filter = CFrameGetCfgVersion.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CLornerexGetTemperature.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameGetOutputPort.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CNvramCodeRelocate.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameReset.fromArray(data);
                if (filter != null)
                    return filter;
            }

            if ((data[0] & 0xF0) == 0xB0)
            {
                filter = CFrameGetSwVersion.fromArray(data);
                if (filter != null)
                    return filter;
            }

            if ((data[0] & 0xF0) == 0xE0)
            {
                filter = CFramePowerOffI.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameChannelChangeI.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameSwitchR2aI.fromArray(data);
                if (filter != null)
                    return filter;
                filter = CFrameSwitchR1aI.fromArray(data);
                if (filter != null)
                    return filter;
            }
            // A line that matches no group, or whose group refuses it in every parser, gives null.
            return null;
        }
        return filter;
    }

    public static CRequest load(IFile file)
    {
        CRequest[] reqs = null;
        CFilter filter;
        CFilter lastFilter = null;
        byte[] buff = null;
        bool burst;
        filter = null;
        // Requests are collected in slots, and count is the slot being filled. A slot stays null
        // until its first filter arrives.
        reqs = new CRequest[1024];
        CRequest req;
        int count = 0;
        lastFilter = null;
        burst = false;

        count = 0;
        while (count < reqs.Length)
        {
            buff = file.readLine();
            // In burst mode, lines that parse as burst writes are linked after the last filter
            // without going through find, and the first line that doesn't parse is handled
            // normally below. Each failed try also sets the last filter's Next to null.
            if (burst && lastFilter != null)
            {
                while ((lastFilter.Next = CNvramWriteBurst.fromArray(buff)) != null)
                {
                    buff = file.readLine();
                    lastFilter = lastFilter.Next;
                }
            }

            filter = find(buff);
            // A null filter ends reading: a partly filled slot is counted, then the array is cut
            // to the filled slots. If the line itself was not null it could not be parsed, so a
            // warning is shown and count is reset, which makes the result empty.
            if (filter == null)
            {
                if (reqs[count] != null)
                    count++;
                if (buff != null)
                {
                    CPopUp.warn("Invalid command: " + CStringConverter.ToHex(buff));
                    count = 0;
                }
                Array.Resize(ref reqs, count);
                break;
            }
            else if ((filter.Flag & 1u) != 0)
            {
                // Flag bit 1 opens a new request, and a slot that already holds filters is closed
                // first. Bit 16 of the same filter sets burst mode for the lines that follow.
                if (reqs[count] != null)
                    count++;
                burst = (filter.Flag & 16u) != 0;
            }

            // The array grows by 1024 while one free slot remains, so the next slot used stays
            // inside the array.
            if (count == (reqs.Length - 1))
            {
                Array.Resize(ref reqs, reqs.Length + 1024);
            }

            // The first filter of a slot becomes the head of a new request, and later filters are
            // chained after the previous one.
            if (reqs[count] == null)
            {
                reqs[count] = new CRequest(filter);
                lastFilter = filter;
            }
            else
            {
                lastFilter.Next = filter;
                lastFilter = filter;
            }

            // Flag bit 8 closes the current request right after its filter is stored, and it ends
            // burst mode. For example, flags 1, 0, 8 on three lines fill one slot with a chain of
            // three filters and move count to the next slot.
            if ((filter.Flag & 8u) != 0)
            {
                burst = false;
                count++;
            }
        }
        file.close();

        // The filled slots are wrapped in one list request, and if none are left the result is
        // null.
        req = reqs.Length != 0 ? new CRequest(reqs) : null;
        return req;
    }

    public static CRequest load(string filename)
    {
        // A null name gives null without opening any file.
        return filename == null ? null : load(new CDiseqcFile(filename));
    }
}
