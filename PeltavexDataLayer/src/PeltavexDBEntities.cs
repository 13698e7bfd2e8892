/*
 * Declares the Entity Framework context that exposes each table type below as a DbSet, and also
 * declares the ResSmsSet row type. The context opens the connection string named
 * PeltavexDBEntities and takes its model from the metadata in that string, because building a
 * model from code is blocked. Callers query and change rows through the DbSet properties and
 * persist them with the context's SaveChanges. The row classes carry only scalar properties and no
 * navigation properties, so related rows are matched by comparing id and code values.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Peltavex.DataLayer
{
    public partial class PeltavexDBEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look the connection string up in the application
        /// configuration and throw if no entry has that name, instead of treating the text as a
        /// database name.
        /// </summary>
        public PeltavexDBEntities()
            : base("name=PeltavexDBEntities")
        {
        }
    
        /// <summary>
        /// Throwing UnintentionalCodeFirstException stops Entity Framework from building the model
        /// by convention from these classes, so keys and column mappings come from the model
        /// metadata and never from property names.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        /// <summary>
        /// Each DbSet is virtual, so a subclass such as a test double can override it to supply
        /// in-memory rows instead of querying the database.
        /// </summary>
        public virtual DbSet<Res_BedBes> Res_BedBes { get; set; }
        public virtual DbSet<Res_Gharardad> Res_Gharardad { get; set; }
        public virtual DbSet<Res_GharardadSub> Res_GharardadSub { get; set; }
        public virtual DbSet<Res_Item> Res_Item { get; set; }
        public virtual DbSet<Res_Jomleh> Res_Jomleh { get; set; }
        public virtual DbSet<Res_Miz> Res_Miz { get; set; }
        public virtual DbSet<Res_Sefaresh> Res_Sefaresh { get; set; }
        public virtual DbSet<Res_SefareshLog> Res_SefareshLog { get; set; }
        public virtual DbSet<Res_SefareshSub> Res_SefareshSub { get; set; }
        public virtual DbSet<Res_SefareshSubLog> Res_SefareshSubLog { get; set; }
        public virtual DbSet<Res_SetSoft> Res_SetSoft { get; set; }
        public virtual DbSet<Res_Sher> Res_Sher { get; set; }
        public virtual DbSet<Res_tblGhaza> Res_tblGhaza { get; set; }
        public virtual DbSet<Res_tblGhaza_R_Ghaza> Res_tblGhaza_R_Ghaza { get; set; }
        public virtual DbSet<Res_tblGhazaSub> Res_tblGhazaSub { get; set; }
        public virtual DbSet<Res_tblTypeMenu> Res_tblTypeMenu { get; set; }
        public virtual DbSet<Res_Tolid> Res_Tolid { get; set; }
        public virtual DbSet<Res_TolidSub> Res_TolidSub { get; set; }
        public virtual DbSet<Sale_tbl_Factor> Sale_tbl_Factor { get; set; }
        public virtual DbSet<Sale_tbl_FactorPish> Sale_tbl_FactorPish { get; set; }
        public virtual DbSet<Sale_tbl_FactorSub> Sale_tbl_FactorSub { get; set; }
        public virtual DbSet<Sale_tbl_FactorSubPish> Sale_tbl_FactorSubPish { get; set; }
        public virtual DbSet<SecMasterSub> SecMasterSub { get; set; }
        public virtual DbSet<SecUserActionSave> SecUserActionSave { get; set; }
        public virtual DbSet<SecUserMaster> SecUserMaster { get; set; }
        public virtual DbSet<SecUserMasterSub> SecUserMasterSub { get; set; }
        public virtual DbSet<SecYearTotal> SecYearTotal { get; set; }
        public virtual DbSet<Sms_SendSave> Sms_SendSave { get; set; }
        public virtual DbSet<tbl_CallerIP> tbl_CallerIP { get; set; }
        public virtual DbSet<tbl_CallerSave> tbl_CallerSave { get; set; }
        public virtual DbSet<tbl_CallerSet> tbl_CallerSet { get; set; }
        public virtual DbSet<tbl_Driver> tbl_Driver { get; set; }
        public virtual DbSet<tbl_Hazineh> tbl_Hazineh { get; set; }
        public virtual DbSet<tbl_Item> tbl_Item { get; set; }
        public virtual DbSet<tbl_Moshtarek> tbl_Moshtarek { get; set; }
        public virtual DbSet<tbl_MoshtarekSubAddress> tbl_MoshtarekSubAddress { get; set; }
        public virtual DbSet<tbl_MoshtarekSubTel> tbl_MoshtarekSubTel { get; set; }
        public virtual DbSet<tbl_SetPrinter> tbl_SetPrinter { get; set; }
        public virtual DbSet<tbl_SetPrinterGroup> tbl_SetPrinterGroup { get; set; }
        public virtual DbSet<tbl_SetPrinterGroupChap> tbl_SetPrinterGroupChap { get; set; }
        public virtual DbSet<tbl_Vahed> tbl_Vahed { get; set; }
        public virtual DbSet<ResSmsSet> ResSmsSet { get; set; }
    }

    /// <summary>
    /// Unlike the other row types, ResSmsSet is not partial, so any extra members must be added
    /// here. Its flags are bool?, so chkSmsOn == true treats null like false, while !chkSmsOn.Value
    /// throws on null.
    /// </summary>
    public class ResSmsSet
    {
        public int IdSmsSet { get; set; }
        public bool? chkSmsOn { get; set; }
        public bool? chkSmsFactor { get; set; }
        public bool? chkSmsEshterak { get; set; }
        public bool? chkItemFactor { get; set; }
        public bool? chkCurFactor { get; set; }
        public bool? chkNameRes { get; set; }
        /// <summary>
        /// txtTimeAs and txtTimeTa are plain strings, so comparing them orders by text: "9:00"
        /// sorts after "10:00" unless both values use the same zero-padded format.
        /// </summary>
        public string txtTimeAs { get; set; }
        public string txtTimeTa { get; set; }
        public bool? chkSmsPeyk { get; set; }
        public string txtDescPeyk { get; set; }
        public bool? chkSmsTavalod { get; set; }
        public string txtDescTavalod { get; set; }
        public bool? chkThanks { get; set; }
        public string txtDescThanks { get; set; }
        public bool? chkDelFactor { get; set; }
        public bool? chkEdit { get; set; }
        public bool? chkSumForosh { get; set; }
        public bool? chkYadavari { get; set; }
        public int? txtDayYadavari { get; set; }
        public string txtDescYadavari { get; set; }
        public string cmbShivehErsal { get; set; }
        public string txtDescEshterak { get; set; }
        public string cmbRavesh { get; set; }
    }
}
