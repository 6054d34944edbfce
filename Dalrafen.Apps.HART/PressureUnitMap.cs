/*
 * Translates pressure unit codes in both directions between one-byte HART codes and integer
 * Dalrafen codes, using a fixed static table of code pairs. Each static lookup scans the table
 * from the start and returns the first pair whose code matches, reporting success through its bool
 * result and the converted code through its out parameter.
 */
using System;

namespace Dalrafen.Apps.HART
{
    public class PressureUnitMap
    {
        private byte hartUnitId;
        private int dalrafenUnitId;

        public PressureUnitMap(byte hartCode, int dalrafenUnitCode)
        {
            this.hartUnitId = hartCode;
            this.dalrafenUnitId = dalrafenUnitCode;
        }

        /// <summary>
        /// The search is linear, so when a Dalrafen code appears in more than one pair, the
        /// earliest pair wins: 3 yields HART 6 rather than 175. On no match the out value is 0 and
        /// false is returned.
        /// </summary>
        public static bool GetHartPressureUnitId(int dalrafenUnitId, out byte hartUnitId)
        {
            foreach (PressureUnitMap item in PressureUnitMaps)
            {
                if (item.dalrafenUnitId.Equals(dalrafenUnitId))
                {
                    hartUnitId = item.hartUnitId;
                    return true;
                }
            }

            hartUnitId = 0;
            return false;
        }

        public static bool GetDalrafenPressureUnitId(byte hartUnitId, out int dalrafenUnitId)
        {
            foreach (PressureUnitMap item in PressureUnitMaps)
            {
                if (item.hartUnitId.Equals(hartUnitId))
                {
                    dalrafenUnitId = item.dalrafenUnitId;
                    return true;
                }
            }

            // -1 signals no match here because 0 is itself a valid Dalrafen code in the table,
            // paired with HART 11.
            dalrafenUnitId = -1;
            return false;
        }
        /// <summary>
        /// Each pair is the HART code first and the Dalrafen code second. Entry order matters for
        /// Dalrafen codes that appear more than once.
        /// </summary>
        private static PressureUnitMap[] PressureUnitMaps = new PressureUnitMap[]{
            new PressureUnitMap(1, 201 ), 
	        new PressureUnitMap(2, 6 ), 
	        new PressureUnitMap(3, 203 ), 
	        new PressureUnitMap(4, 204 ), 
	        new PressureUnitMap(5, 7 ), 
	        new PressureUnitMap(6, 3 ), 
	        new PressureUnitMap(7, 4 ), 
	        new PressureUnitMap(8, 5 ), 
	        new PressureUnitMap(9, 209 ), 
	        new PressureUnitMap(10, 10 ), 
	        new PressureUnitMap(11, 0 ), 
	        new PressureUnitMap(12, 1 ), 
	        new PressureUnitMap(13, 110 ), 
	        new PressureUnitMap(14, 111 ), 
	        new PressureUnitMap(145, 345 ), 
	        new PressureUnitMap(170, 104 ), 
	        new PressureUnitMap(171, 105 ), 
	        new PressureUnitMap(172, 102 ), 
	        new PressureUnitMap(173, 373 ), 
	        new PressureUnitMap(174, 12 ), 
	        new PressureUnitMap(175, 3 ), 
	        new PressureUnitMap(176, 101 ), 
	        new PressureUnitMap(177, 377 ), 
	        new PressureUnitMap(178, 378 ), 
	        new PressureUnitMap(179, 103 ), 
	        new PressureUnitMap(237, 2 ), 
	        new PressureUnitMap(238, 438 ), 
	        new PressureUnitMap(239, 9 )
        };
    }
}
