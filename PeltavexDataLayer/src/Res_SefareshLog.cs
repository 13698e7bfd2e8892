/*
 * CurGhableEdit and CurBadeEdit are double? values stored next to string dates and times. Their
 * difference is null when either side is null, because double? subtraction is lifted.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_SefareshLog
    {
        public int IdSefareshEdit { get; set; }
        public Nullable<int> R_NumberEdit { get; set; }
        public string R_DateEdit { get; set; }
        public string R_Time { get; set; }
        public string DateEdit { get; set; }
        public string TimeEdit { get; set; }
        public string UserEditName { get; set; }
        public Nullable<int> UserEditCode { get; set; }
        public Nullable<double> CurGhableEdit { get; set; }
        public Nullable<double> CurBadeEdit { get; set; }
    }
}
