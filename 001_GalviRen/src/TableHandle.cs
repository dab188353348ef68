/*
 * Converts between a text list of tables with optional seat numbers and TableMap records, and
 * compresses a list of numbers into ranges. SetTable parses a №-separated string into one TableMap
 * per non-blank segment. GetTable works independently, joining runs of consecutive values into a
 * comma-separated range string.
 */
using System;

namespace GalviRen
{
    public class TableHandle
    {
        /// <summary>
        /// Holds one table number and the seats given for it; Seat is an empty array, not null,
        /// when a segment lists none.
        /// </summary>
        public struct TableMap
        {
            public short Table;
            public short[] Seat;
        }

        public TableMap[] SetTable(string tableDisplay)
        {
            try
            {
                if (tableDisplay == null || tableDisplay.Equals(""))
                {
                    // Null or empty input gives null rather than an empty array.
                    return null;
                }
                string[] tmp = tableDisplay.Split('№');
                string[] seat = null;
                string[] seat2 = null;
                string tmpTableNo = "";
                TableMap[] tableMap = new TableMap[0];
                int index = 0;
                for (int i = 0; i < tmp.Length; i++)
                {
                    // Blank segments, such as the one before a leading №, are skipped.
                    if (tmp[i].Trim() == "") continue;
                    // Example: "№5,№7(1,2)" yields table 5 with no seats and table 7 with seats 1
                    // and 2; commas around the table number are stripped.
                    if (-1 == tmp[i].IndexOf('('))
                    {
                        Array.Resize(ref tableMap, tableMap.Length + 1);
                        // Convert.ToInt16 throws on non-numeric text or on values outside the
                        // short range, and the catch rethrows it.
                        tableMap[tableMap.Length - 1].Table = Convert.ToInt16(tmp[i].Replace(",", "").Trim());
                        tableMap[tableMap.Length - 1].Seat = new short[0];
                    }
                    else
                    {
                        seat = tmp[i].Split('(');
                        Array.Resize(ref tableMap, tableMap.Length + 1);
                        tableMap[tableMap.Length - 1].Table = Convert.ToInt16(seat[0].Replace(",", "").Trim());
                        tableMap[tableMap.Length - 1].Seat = new short[0];
                        for (int j = 1; j < seat.Length; j++)
                        {
                            if (seat[j].Trim() == "") continue;
                            tmpTableNo = seat[j].Replace(")", "").Trim();
                            seat2 = tmpTableNo.Split(',');
                            for (int k = 0; k < seat2.Length; k++)
                            {
                                if (seat2[k].Trim() == "") continue;
                                // The seat array grows by one for each non-blank entry, so the
                                // order and any duplicates from the text are kept.
                                Array.Resize(ref tableMap[tableMap.Length - 1].Seat, tableMap[tableMap.Length - 1].Seat.Length + 1);
                                index = tableMap[tableMap.Length - 1].Seat.Length - 1;
                                tableMap[tableMap.Length - 1].Seat[index] = Convert.ToInt16(seat2[k].Replace(",", "").Trim());
                            }
                        }
                    }
                }

                return tableMap;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public string GetTable(short[] tableNo)
        {
            try
            {
                string result = "";
                string str = "";
                string end = "";
                int t = 0;
                for (int i = 0; i < tableNo.Length; i++)
                {
                    str = tableNo[i].ToString();
                    end = tableNo[i].ToString();
                    t = i;
                    for (int j = i + 1; j < tableNo.Length; j++)
                    {
                        // A run continues only while each value is exactly one more than the
                        // previous one, so unsorted or repeated values start new entries.
                        if (tableNo[j] == (tableNo[j - 1] + 1))
                        {
                            t = j;
                            end = tableNo[j].ToString();
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (result != "") result += ","; ;
                    if (str == end)
                        result += str;
                    else
                        result = result + str + "-" + end;
                    // This jumps to the run's last index, and the loop's increment then moves past
                    // it. Example: {1,2,3,5,7,8} gives "1-3,5,7-8", and an empty array gives an
                    // empty string.
                    i = t;
                }
                return (result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
