/*
 * Carries one row of call statistics as six text cells. The constructor sets each cell to an empty
 * string, so a new row shows blanks instead of nulls.
 */
using System;

namespace GalvelioClient.ViewModel
{
    public class CallStatisticLineItems
    {
        public String mItem1 { get; set; }
        public String mItem2 { get; set; }
        public String mItem3 { get; set; }
        public String mItem4 { get; set; }
        public String mItem5 { get; set; }
        public String mItem6 { get; set; }

        public CallStatisticLineItems()
        {
            mItem1 = String.Empty;
            mItem2 = String.Empty;
            mItem3 = String.Empty;
            mItem4 = String.Empty;
            mItem5 = String.Empty;
            mItem6 = String.Empty;
        }
    }
}
