/*
 * Models flash as 128 sectors of 4096 bytes and checks that a chain of programming requests writes
 * whole regions of a device layout. getLayout builds the layout from a per-OS block table. add
 * splits each block into sectors that share one group id, and m_cnt holds the sector count for
 * each group. accept(CRequest) gathers the sectors written between resets into a scratch map. The
 * private accept(CMemory), run on the layout, then judges each of those scratch maps.
 */
using System;


    public class Block
    {
        public enum TYPE
        {
            SPECTRUM    = 7,
            LTL         = 6,
            BURNIN      = 5,
            UPDATABLE   = 4,
            DATABASE    = 3,
            RECOVERY    = 2,
            FIRMWARE    = 1,
            BOOTCODE    = 0
        }

        uint m_begin;
        uint m_end;
        TYPE m_type;

        public Block(uint begin, uint end, TYPE type)
        {
            Begin = begin;
            End = end;
            Type = type;
        }

        public uint Begin
        {
            get { return m_begin; }
            set { m_begin = value; }
        }
        public uint End
        {
            get { return m_end; }
            set { m_end = value; }
        }
        public TYPE Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
    }

    class CMemory
    {
        class Sector : Block
        {
            /// <summary>
            /// SHIFT 12 gives SIZE 0x1000, so sector n covers n*0x1000 through n*0x1000+0xFFF.
            /// </summary>
            public static int SHIFT = 12;
            public static int SIZE = (1 << SHIFT);

            /// <summary>
            /// Group id shared by every sector cut from one block; it indexes m_cnt.
            /// </summary>
            int m_id;

            public Sector(int id, uint begin, TYPE type)
                : base(begin, (uint)(begin + SIZE - 1), type)
            {
                ID = id;
            }

            public int ID
            {
                get { return m_id; }
                set { m_id = value; }
            }
        }

        /// <summary>
        /// m_cnt[id] counts the sectors that carry group id; a zero marks the id free for the next
        /// block.
        /// </summary>
        int[] m_cnt;
		/// <summary>
		/// Slot n holds the sector starting at n &lt;&lt; SHIFT, or null when no block covers it.
		/// </summary>
		Sector[] m_map;

		/// <summary>
		/// An OS outside the three cases leaves blocks null and yields an empty map. On an empty
		/// map the indexer returns nothing and accept(CMemory) counts no groups, so only the
		/// alignment and duplicate checks in add can reject a request chain.
		/// </summary>
		static public CMemory getLayout(OS os)
        {
            CMemory memory;
			Block[] flashII = null, flashE = null, flashP = null;

			Block[] blocks = null;
			
			switch( os )
			{
			case OS.BROADCOM: // P85X
                    flashII = new Block[] {
                    new Block(0x00000, 0x2FFFF, Block.TYPE.FIRMWARE), 
					new Block(0x30000, 0x5FFFF, Block.TYPE.RECOVERY), 
					new Block(0x70000, 0x70FFF, Block.TYPE.BURNIN), 
					new Block(0x71000, 0x71FFF, Block.TYPE.DATABASE),
					new Block(0x72000, 0x72FFF, Block.TYPE.DATABASE),
					new Block(0x73000, 0x73FFF, Block.TYPE.DATABASE),
					new Block(0x74000, 0x74FFF, Block.TYPE.DATABASE),
					new Block(0x75000, 0x7CFFF, Block.TYPE.LTL) };
					
					blocks = flashII;
					break;
			case OS.ENTROPIC: // P86X
					flashE = new Block[] {
					new Block(0x00000, 0x00FFF, Block.TYPE.BOOTCODE),
					new Block(0x01000, 0x01FFF, Block.TYPE.BURNIN),
					new Block(0x02000, 0x02FFF, Block.TYPE.DATABASE),
					new Block(0x03000, 0x03FFF, Block.TYPE.DATABASE),
					new Block(0x04000, 0x04FFF, Block.TYPE.BOOTCODE),
					new Block(0x05000, 0x05FFF, Block.TYPE.DATABASE),
					new Block(0x06000, 0x07FFF, Block.TYPE.DATABASE),
					new Block(0x08000, 0x16FFF, Block.TYPE.FIRMWARE),
					new Block(0x18000, 0x1FFFF, Block.TYPE.DATABASE),
					new Block(0x20000, 0x2EFFF, Block.TYPE.RECOVERY),
					new Block(0x30000, 0x37FFF, Block.TYPE.LTL) };

					blocks = flashE;
					break;
			case OS.MXLLORNEREX: // P87X
					flashP = new Block[] {
					new Block(0x00000, 0x00FFF, Block.TYPE.BOOTCODE),
					new Block(0x01000, 0x01FFF, Block.TYPE.BOOTCODE),
					new Block(0x02000, 0x37FFF, Block.TYPE.FIRMWARE),
					new Block(0x38000, 0x38FFF, Block.TYPE.DATABASE),
					new Block(0x39000, 0x39FFF, Block.TYPE.DATABASE),
					new Block(0x3A000, 0x3AFFF, Block.TYPE.SPECTRUM),
					new Block(0x3B000, 0x3BFFF, Block.TYPE.BURNIN),
					new Block(0x3C000, 0x3FFFF, Block.TYPE.LTL),
					new Block(0x40000, 0x76FFF, Block.TYPE.RECOVERY),
					new Block(0x78000, 0x78FFF, Block.TYPE.DATABASE),
					new Block(0x7A000, 0x7AFFF, Block.TYPE.DATABASE) };
			
					blocks = flashP;
					break;
			}
            memory = new CMemory(blocks);
            return memory;
        }

        /// <summary>
        /// Returns the 4 KiB sectors of the given type in address order, not the blocks the layout
        /// was built from. For example, the OS.ENTROPIC DATABASE block 0x06000-0x07FFF yields two
        /// entries.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Blocks")]
        public Block[] this[Block.TYPE type]
        {
            get
            {
                int i, j;
				// Sized for the worst case, then trimmed to the j matches.
				Block[] arr = new Block[ m_map.Length ];
				
				for(i = j = 0; i < m_map.Length; i++)
                {
                    if (m_map[i] != null && m_map[i].Type == type)
                        arr[j++] = m_map[i];
                }
                System.Array.Resize<Block>(ref arr, j);
                return arr;
            }
        }

        /// <summary>
        /// Counts how many sectors of each layout group the update writes. Returns false if any
        /// group is written only in part, or if one update touches both FIRMWARE and RECOVERY
        /// sectors. Example: the OS.ENTROPIC group 0x06000-0x07FFF has m_cnt 2, so writing only
        /// 0x06000 gives cnt 1 and the update is rejected.
        /// </summary>
        bool accept(CMemory update)
        {
            int i, j;
            int[] cnt = new int[ m_cnt.Length ];
			
            bool z, fw, ul = false;

			fw = ul = false;
			
			for (i = 0; i < m_cnt.Length; i++)
            {
                if (update.m_map[i] != null && m_map[i] != null)
                {
                    ++cnt[m_map[i].ID];
                    if (m_map[i].Type == Block.TYPE.FIRMWARE)
                        fw = true;
                    if (m_map[i].Type == Block.TYPE.RECOVERY)
                        ul = true;
                }
            }
			
			// Groups the update never touches keep cnt 0 and pass.
			for (j = 0; j < m_cnt.Length; j++)
            {
                if (cnt[j] != 0 && cnt[j] != m_cnt[j])
                    return false;
            }
			
			if ( fw && ul )
                z = false;
            else
                z = true;
            return z;
        }

        /// <summary>
        /// Walks the chain through Next, and each write filter adds one 4 KiB sector at its Offset.
        /// A CFrameReset or CNvramCodeRelocate closes the current batch of writes, which is checked
        /// alone and then dropped. So FIRMWARE and RECOVERY can both be written in one chain when a
        /// reset separates them.
        /// </summary>
        public bool accept(CRequest req)
        {
            CRequest tmp;
            
			CMemory mem = null;
			tmp = null;
			
            bool stalled;
			CNvramEnterProgWoLz f3 = null;
            CNvramEnterProgWo f1 = null;

            f3 = null;
            mem = new CMemory(null);

            for (tmp = req, stalled = false; tmp != null; tmp = tmp.Next)
            {
                if (tmp.Filter == null)
                    continue;
                if (tmp.Filter.GetType() == typeof(CNvramEnterProgWo))
                {
                    f1 = (CNvramEnterProgWo)tmp.Filter;
                    // add returns -1, and the chain is rejected, if Offset is off a 4 KiB
                    // boundary, lies at or past 0x80000, or repeats a sector already written since
                    // the last reset.
                    if (mem.@add(new Block((uint)f1.Offset, (uint)(f1.Offset + Sector.SIZE - 1), Block.TYPE.UPDATABLE)) != 0)
                        return false;
                    // Marks writes since the last reset that still await a check.
                    stalled = true;
                }
                else if (tmp.Filter.GetType() == typeof(CNvramEnterProgWoLz) || tmp.Filter.GetType() == typeof(CNvramEnterProgWoLzBurst))
                {
                    f3 = (CNvramEnterProgWoLz)tmp.Filter;
                    if (mem.@add(new Block((uint)f3.Offset, (uint)(f3.Offset + Sector.SIZE - 1), Block.TYPE.UPDATABLE)) != 0)
                        return false;
                    stalled = true;
                }
                else if (tmp.Filter.GetType() == typeof(CFrameReset) || tmp.Filter.GetType() == typeof(CNvramCodeRelocate))
                {
                    if (!accept(mem))
                        return false;
                    mem = new CMemory((Block[])null);
                    stalled = false;
                }
            }
            // Writes after the last reset, with no closing reset, are checked here.
            if (stalled && !accept(mem))
                return false;
            return true;
        }


        /// <summary>
        /// m_cnt gets the same length as m_map because N sectors can form at most N groups.
        /// </summary>
        CMemory(Block[] block)
        {
            int i;

            m_map = new Sector[128];
            m_cnt = new int[m_map.Length];
			
            if (block != null)
            {
                for (i = 0; i < block.Length; i++)
                    @add(block[i]);
            }
        }

        /// <summary>
        /// Returns 0 on success, or -1 when the block is not sector aligned, ends past the map or
        /// overlaps a sector in use. Example: 0x06000-0x07FFF gives begin 6 and end 7. A Begin of
        /// 0x06001 fails the mask test because its low bits are 0x001.
        /// </summary>
        int @add(Block block)
        {
            int i, id;
           
			int end, begin;
            i = 0;

            begin = (int)(block.Begin >> Sector.SHIFT);
            end = (int)(block.End >> Sector.SHIFT);
            if (((int)block.Begin & (Sector.SIZE - 1)) != 0 || ((int)block.End & (Sector.SIZE - 1)) != (Sector.SIZE - 1))
                return -1;
            if (begin > end || end >= m_map.Length)
                return -1;
            
			i = 0;
			// Takes the lowest group id that has no sectors, so each block gets an id of its own.
			while( i < m_cnt.Length )
			{
				if( m_cnt[i] == 0 )
					break;
				i++;
			}

            for (id = begin; id <= end; id++)
            {
                if (m_map[id] != null)
                    return -1;
                m_map[id] = new Sector(i, (uint)(id << Sector.SHIFT), block.Type);
                ++m_cnt[i];
            }
            return 0;
        }
    }
