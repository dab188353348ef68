using System;

namespace GalviRen.Controls
{
    /// <summary>
    /// Arguments for RequestCalendar event
    /// </summary>
    public class RequestCalendarEventArgs : EventArgs
    {
        /// <summary>
        /// Included all info for the request
        /// </summary>
        public UCalendar.Request Request;

        /// <summary>
        /// Time start of calendar
        /// </summary>
        public int StartYear;
        /// <summary>
        /// Nothing here checks that year, month and day form a valid date.
        /// </summary>
        public int StartMonth;
        public int StartDay;

        /// <summary>
        /// Time end of calendar
        /// </summary>
        public int EndYear;
        /// <summary>
        /// Nothing ensures the end date falls on or after the start.
        /// </summary>
        public int EndMonth;
        public int EndDay;

    }
}
