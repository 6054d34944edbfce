/*
 * Translates pressure unit codes between the PA numbering and the Dalrafen numbering through one
 * fixed table. The table is scanned linearly in both directions, and the first matching row wins.
 */
namespace Dalrafen.Apps.Profibus
{
    public class PressureUnitMap
    {
        public PressureUnitMap(ushort paUnitCode, int dalrafenUnitCode)
        {
            paUnitId = paUnitCode;
            dalrafenUnitId = dalrafenUnitCode;
        }

        /// <summary>
        /// Several PA codes share one Dalrafen id (1141, 1142 and 1143 all map to 3), so this
        /// returns the earliest row's PA code, 1141 for 3. An unknown id yields false and 0.
        /// </summary>
        public static bool GetPAPressureUnitId(int dalrafenUnitId, out ushort paUnitId)
        {
            foreach (PressureUnitMap map in PressureUnitMaps)
            {
                if (map.dalrafenUnitId == dalrafenUnitId)
                {
                    paUnitId = map.paUnitId;
                    return true;
                }
            }
            paUnitId = 0;
            return false;
        }

        /// <summary>
        /// Each PA code appears in only one row, so this reverse lookup is unambiguous. An unknown
        /// code yields false and -1.
        /// </summary>
        public static bool GetDalrafenPressureUnitId(ushort paUnitId, out int dalrafenUnitId)
        {
            foreach (PressureUnitMap map in PressureUnitMaps)
            {
                if (map.paUnitId == paUnitId)
                {
                    dalrafenUnitId = map.dalrafenUnitId;
                    return true;
                }
            }

            dalrafenUnitId = -1;
            return false;
        }

        private ushort paUnitId;
        private int dalrafenUnitId;

        /// <summary>
        /// Each row is a PA code followed by a Dalrafen id, and some rows map a code to the same
        /// number. Row order decides which PA code GetPAPressureUnitId returns for a shared id.
        /// </summary>
        private static PressureUnitMap[] PressureUnitMaps = new PressureUnitMap[] {
            new PressureUnitMap( 1130, 0 ),
            new PressureUnitMap( 1131, 1131 ),
            new PressureUnitMap( 1132, 2 ),
            new PressureUnitMap( 1133, 1 ),
            new PressureUnitMap( 1134, 1134 ),
            new PressureUnitMap( 1135, 1135 ),
            new PressureUnitMap( 1136, 12 ),
            new PressureUnitMap( 1137, 4 ),
            new PressureUnitMap( 1138, 5 ),
            new PressureUnitMap( 1139, 110 ),
            new PressureUnitMap( 1140, 111 ),
            new PressureUnitMap( 1141, 3 ),
            new PressureUnitMap( 1142, 3 ),
            new PressureUnitMap( 1143, 3 ),
            new PressureUnitMap( 1144, 209 ),
            new PressureUnitMap( 1145, 10 ),
            new PressureUnitMap( 1146, 8 ),
            new PressureUnitMap( 1147, 8 ),
            new PressureUnitMap( 1148, 201 ),
            new PressureUnitMap( 1149, 9 ),
            new PressureUnitMap( 1150, 9 ),
            new PressureUnitMap( 1151, 106 ),
            new PressureUnitMap( 1152, 1152 ),
            new PressureUnitMap( 1153, 1153 ),
            new PressureUnitMap( 1154, 1154 ),
            new PressureUnitMap( 1155, 6 ),
            new PressureUnitMap( 1156, 6 ),
            new PressureUnitMap( 1157, 7 ),
            new PressureUnitMap( 1158, 7 ),
        };
    }
}
