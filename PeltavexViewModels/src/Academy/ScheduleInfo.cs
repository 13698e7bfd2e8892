/*
 * One weekly time slot, with the day and the start and end times held as text.
 */
using System;

namespace Peltavex.ViewModels.Academy
{
    public class ScheduleInfo
    {
        public string DayOfWeek { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }
}
