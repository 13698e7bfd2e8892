/*
 * Byte-backed attendance statuses numbered from 1, so the default 0 names none.
 */
namespace Peltavex.ViewModels.Academy.Enums
{
    public enum AttendanceStatusType : byte
    {
        Present = 1,
        Absent = 2,
        Late = 3,
        ExcusedAbsent = 4
    }
}
