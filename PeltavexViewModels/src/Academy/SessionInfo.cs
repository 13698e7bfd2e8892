/*
 * One numbered class session, with its date, weekday and start and end times, all as text.
 */
using System;

namespace Peltavex.ViewModels.Academy
{
    public class SessionInfo
    {
        public int SessionNo { get; set; }

        public string SessionDate { get; set; }

        public string DayOfWeek { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }
    }
}
