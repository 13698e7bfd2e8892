/*
 * Mixes int? and double? numbers, bool? flags, strings and a byte array, and computes none of its
 * properties.
 */
namespace Peltavex.DataLayer
{
    using System;
    
    public partial class Res_tblGhaza
    {
        public int IdGhaza { get; set; }
        public Nullable<int> CodeGhaza { get; set; }
        public string NameGhaza { get; set; }
        public string BarCode { get; set; }
        public string GroupChap { get; set; }
        public string DasteGhaza { get; set; }
        /// <summary>
        /// MablaghGhaza and MablaghGhaza2 are int?, while txtGhazaMablagh3, txtGhazaMablagh4,
        /// MablaghBaste and CurTamam are double?, so mixing them converts the int values to double.
        /// </summary>
        public Nullable<int> MablaghGhaza { get; set; }
        public Nullable<int> MablaghGhaza2 { get; set; }
        public Nullable<bool> NamayeshMenu { get; set; }
        public Nullable<int> CodeMenu { get; set; }
        public string KeyMiyanbor { get; set; }
        public Nullable<bool> ChkInAnbar { get; set; }
        public Nullable<int> CodeKalaInAnbar { get; set; }
        public Nullable<bool> chkNoTakhfif { get; set; }
        public string txtMavad { get; set; }
        public string NameKalaAnbar { get; set; }
        public Nullable<bool> chkBasteBandi { get; set; }
        public Nullable<double> MablaghBaste { get; set; }
        public string NameEn { get; set; }
        public Nullable<int> OlaviyatGhaza { get; set; }
        public Nullable<double> txtGhazaMablagh3 { get; set; }
        public Nullable<double> txtGhazaMablagh4 { get; set; }
        public Nullable<bool> chkNoMaliyat { get; set; }
        public Nullable<double> CurTamam { get; set; }
        /// <summary>
        /// PictureGhaza is mapped like any other column, so loading whole Res_tblGhaza entities
        /// reads it for every row. Project to an anonymous type to skip it.
        /// </summary>
        public byte[] PictureGhaza { get; set; }
        public Nullable<double> DarsadTakhfif { get; set; }
    }
}
