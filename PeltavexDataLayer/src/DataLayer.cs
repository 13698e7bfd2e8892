/*
 * Plain property classes with no behaviour of their own, one per table-like record. Each has an
 * int key, most other columns are nullable, and dates and times are kept as strings. Several share
 * a shape: SecUserMasterSub repeats SecMasterSub's fields plus R_MasterID, tbl_Vahed matches
 * tbl_Item, and tbl_SetPrinterGroupChap holds the first three fields of tbl_SetPrinterGroup. All
 * of them meet the class constraint of GenericRepository's TEntity, and PersonAddressDAL works on
 * the table named like tbl_MoshtarekSubAddress with its own SQL.
 */
namespace Peltavex.DataLayer
{
    /// <summary>
    /// Field for field this is SecUserMasterSub without R_MasterID, so copying a value between the
    /// two needs only that one extra field set.
    /// </summary>
    public class SecMasterSub
    {
       /// <summary>
       /// The key is a non-nullable int, but every other int here is int?, so readers must handle a
       /// missing CodeSoftWare, CodAmaliyat or CodeRadifView.
       /// </summary>
       public int IdMasterSub { get; set; }
      public int? CodeSoftWare { get; set; }
      public string NameSoftWare { get; set; }
      public int? CodAmaliyat { get; set; }
      public string NameAmaliyat { get; set; }
      public string TypeAccess { get; set; }
      public int? CodeRadifView { get; set; }
      } //End SecMasterSub Class
  
  
    /// <summary>
    /// IdUser and UserName are separate fields, and nothing here keeps them in step with each
    /// other.
    /// </summary>
    public class SecUserActionSave
    {
       public int IdAction { get; set; }
      public int? IdUser { get; set; }
      public string UserName { get; set; }
      public string MahalAction { get; set; }
      public string NameAction { get; set; }
      public string DescAction { get; set; }
      /// <summary>
      /// DateAction and TimeAction are plain strings, so sorting or comparing them follows their
      /// text; that matches time order only if every writer uses the same fixed-width format.
      /// </summary>
      public string DateAction { get; set; }
      public string TimeAction { get; set; }
      /// <summary>
      /// R_NameSoft and R_IdSanad are a name plus a nullable id, and either can be null
      /// independently of the other.
      /// </summary>
      public string R_NameSoft { get; set; }
      public int? R_IdSanad { get; set; }
      } //End SecUserActionSave Class
  
  
    /// <summary>
    /// Each flag below is bool?, so null is a third state besides true and false; a check such as
    /// UserOff == true treats null the same as false.
    /// </summary>
    public class SecUserMaster
    {
       public int MasterID { get; set; }
      public string UserNameSecu { get; set; }
      public string PasswordSecu { get; set; }
      public bool? UserOff { get; set; }
      public bool? UserNoChangePas { get; set; }
      public bool? UserAdminSecu { get; set; }
      public bool? chkTablet { get; set; }
      } //End SecUserMaster Class
  
  
    /// <summary>
    /// R_MasterID is the only field not in SecMasterSub; its int? type fits SecUserMaster.MasterID,
    /// though nothing here enforces that link.
    /// </summary>
    public class SecUserMasterSub
    {
       public int IdSubUser { get; set; }
      public int? R_MasterID { get; set; }
      public int? CodeSoftWare { get; set; }
      public string NameSoftWare { get; set; }
      public int? CodAmaliyat { get; set; }
      public string NameAmaliyat { get; set; }
      public string TypeAccess { get; set; }
      public int? CodeRadifView { get; set; }
      } //End SecUserMasterSub Class
  
  
    /// <summary>
    /// StartAcc and EndAcc are non-nullable bools and start as false on a new instance, unlike the
    /// two bool? close flags, which start as null.
    /// </summary>
    public class SecYearTotal
    {
       public int YearAccount { get; set; }
      public bool StartAcc { get; set; }
      public bool EndAcc { get; set; }
      /// <summary>
      /// StartDate and EndDate are strings, so a range test against them is a text comparison and
      /// works only when all values share one width and order.
      /// </summary>
      public string StartDate { get; set; }
      public string EndDate { get; set; }
      public int IdYear { get; set; }
      public bool? FalgCloseStore { get; set; }
      public bool? FlagCloseAshkhas { get; set; }
      } //End SecYearTotal Class
  
  
    /// <summary>
    /// A freshly built instance has FlagSend, FlagDelvery, FlagDel and IsKhadamat all null rather
    /// than false, so tests on them should compare explicitly to true or false.
    /// </summary>
    public class Sms_SendSave
    {
       public int IdSmsSend { get; set; }
      public string NumberSMS { get; set; }
      public string DescSMS { get; set; }
      public string DateSend { get; set; }
      public string TimeSend { get; set; }
      public bool? FlagSend { get; set; }
      public bool? FlagDelvery { get; set; }
      public string TimeRaft { get; set; }
      public string SoftWareName { get; set; }
      public string UserForSMS { get; set; }
      /// <summary>
      /// IdErsal is a nullable int and is separate from the key, which is IdSmsSend.
      /// </summary>
      public int? IdErsal { get; set; }
      public bool? FlagDel { get; set; }
      public bool? IsKhadamat { get; set; }
      } //End Sms_SendSave Class
  
  
    /// <summary>
    /// DeviceNum is nullable, so a row may carry an IPCallerClient string with no device number.
    /// </summary>
    public class tbl_CallerIP
    {
       public int IdCallerIP { get; set; }
      public string IPCallerClient { get; set; }
      public int? DeviceNum { get; set; }
      } //End tbl_CallerIP Class
  
  
    public class tbl_CallerSave
    {
       public int IdCaller { get; set; }
      public string DateTamas { get; set; }
      public string TimeTamas { get; set; }
      public int? LineNum { get; set; }
      public int? TedadTamas { get; set; }
      public string TelNumber { get; set; }
      public string TypeMoshtarek { get; set; }
      /// <summary>
      /// CodeMoshtarek has the same double? type as in tbl_Moshtarek, so values can be compared
      /// across the two classes without conversion; as doubles, whole numbers above 2^53 lose
      /// exactness.
      /// </summary>
      public double? CodeMoshtarek { get; set; }
      public string NameMoshtarek { get; set; }
      public string AddressMoshtarek { get; set; }
      public double? CurMoshtarek { get; set; }
      /// <summary>
      /// FlagRead and FlagSabt are independent bool? values, each null until set.
      /// </summary>
      public bool? FlagRead { get; set; }
      public bool? FlagSabt { get; set; }
      public string UserSabt { get; set; }
      } //End tbl_CallerSave Class
  
  
    /// <summary>
    /// Every setting comes as a same-typed pair ending in 1 and 2, so code handling one side has a
    /// mirror field for the other; only txtTedadView is single, typed int?.
    /// </summary>
    public class tbl_CallerSet
    {
       public int IdCallerSet { get; set; }
      public string cmbCompanyName1 { get; set; }
      public string cmbCompanyName2 { get; set; }
      public string cmbType1 { get; set; }
      public string cmbType2 { get; set; }
      public string txtCom1 { get; set; }
      public string txtCom2 { get; set; }
      public string cmbBit1 { get; set; }
      public string cmbBit2 { get; set; }
      public string txtCodeLand1 { get; set; }
      public string txtCodeLand2 { get; set; }
      public string txtCity1 { get; set; }
      public string txtCity2 { get; set; }
      public string txtNum1 { get; set; }
      public string txtNum2 { get; set; }
      public int? txtTedadView { get; set; }
      } //End tbl_CallerSet Class
  
  
    /// <summary>
    /// Besides the key, only CodeDriver, the three chk flags and txtRIdAshkhas are non-string. All
    /// other fields, including the dates and DarsadDriver, are strings and need parsing before any
    /// arithmetic.
    /// </summary>
    public class tbl_Driver
    {
       public int IdDriver { get; set; }
      public int? CodeDriver { get; set; }
      public string NameDriver { get; set; }
      public string DateEnter { get; set; }
      public string DateExit { get; set; }
      public string TelDariver { get; set; }
      public string MobileDriver { get; set; }
      public string AddressDriver { get; set; }
      public string CodeMelliDriver { get; set; }
      public string NumGavahiDriver { get; set; }
      public string PelakCar { get; set; }
      public string ModelCar { get; set; }
      public string DarsadDriver { get; set; }
      public bool? chkTarhCar { get; set; }
      public bool? chkZojCar { get; set; }
      public string NumberKart { get; set; }
      /// <summary>
      /// PathPhoto and PathSound hold path text only; no file content is stored in this class.
      /// </summary>
      public string PathPhoto { get; set; }
      public string PathSound { get; set; }
      public string txtShNum { get; set; }
      public string txtNumBimeh { get; set; }
      public string txtNameFater { get; set; }
      public string txtDateTavalod { get; set; }
      public string txtSadereh { get; set; }
      public string txtZamen { get; set; }
      public string NumberKartBank { get; set; }
      public bool? chkRaked { get; set; }
      public string cmbSemat { get; set; }
      public string txtBarCode { get; set; }
      public double? txtRIdAshkhas { get; set; }
      } //End tbl_Driver Class
  
  
    /// <summary>
    /// CurHazineh is double?, so summing amounts carries binary floating-point rounding; for
    /// example 0.1 + 0.2 gives 0.30000000000000004.
    /// </summary>
    public class tbl_Hazineh
    {
       public int IdHazineh { get; set; }
      public string DateHazineh { get; set; }
      public double? CurHazineh { get; set; }
      public string DescHazineh { get; set; }
      public string GroupHazineh { get; set; }
      public string NameAmelHazineh { get; set; }
      public int? CodeAmelHazineh { get; set; }
      public string NamePardakht { get; set; }
      public int? CodePardakht { get; set; }
      public string TypeHazineh { get; set; }
      /// <summary>
      /// The creating and editing user/date pairs are plain fields; nothing here fills them
      /// automatically on insert or update.
      /// </summary>
      public string UserNewHazineh { get; set; }
      public string DateNewHazineh { get; set; }
      public string UserEditHazineh { get; set; }
      public string DateEditHazineh { get; set; }
      public string cmbTypeKasr { get; set; }
      } //End tbl_Hazineh Class
  
  
    /// <summary>
    /// Has the same three fields as tbl_Vahed, and ItemFound may be null.
    /// </summary>
    public class tbl_Item
    {
       public int IdDesc { get; set; }
      public string DescItem { get; set; }
      public int? ItemFound { get; set; }
      } //End tbl_Item Class
  
  
    /// <summary>
    /// The key IdMoshtarek is an int while CodeMoshtarek is a double?, so the two are distinct
    /// identifiers and must not be swapped.
    /// </summary>
    public class tbl_Moshtarek
    {
       public int IdMoshtarek { get; set; }
      public string DateEshterak { get; set; }
      public double? CodeMoshtarek { get; set; }
      public string NameMoshtarek { get; set; }
      public string Telphone { get; set; }
      public string Mobile { get; set; }
      public string Address { get; set; }
      public string Mantagheh { get; set; }
      public string Nahiyeh { get; set; }
      public string DescMoshtarek { get; set; }
      /// <summary>
      /// IsGood and IsBad are independent bool? values, so both can be true, both false or both
      /// null at once.
      /// </summary>
      public bool? IsGood { get; set; }
      public bool? IsBad { get; set; }
      public string DateTavolad { get; set; }
      public string CodeMelli { get; set; }
      public string codeEkhesadi { get; set; }
      public bool? IsRaked { get; set; }
      public string DescForUser { get; set; }
      /// <summary>
      /// TakhfifDarsad and AddDarsad are double? values with no range check here.
      /// </summary>
      public double? TakhfifDarsad { get; set; }
      public double? AddDarsad { get; set; }
      public bool? chkCurVizheh { get; set; }
      public string cmbGender { get; set; }
      public int? txtAge { get; set; }
      public string UserNew { get; set; }
      public string DateNew { get; set; }
      public string UserEdit { get; set; }
      public string DateEdit { get; set; }
      public double? CurHamle { get; set; }
      public string txtKartNumber { get; set; }
      public string cmbDasteh1 { get; set; }
      public string cmbDasteh2 { get; set; }
      } //End tbl_Moshtarek Class
  
  
    /// <summary>
    /// R_IdMoshtarek is the column PersonAddressDAL filters by person id; that class also reads and
    /// writes an IsPrimary column that has no property here.
    /// </summary>
    public class tbl_MoshtarekSubAddress
    {
       public int IdSubMoshtarek { get; set; }
      public int? R_IdMoshtarek { get; set; }
      public string AddressSend { get; set; }
      } //End tbl_MoshtarekSubAddress Class
  
  
    /// <summary>
    /// Like tbl_MoshtarekSubAddress, rows hang off R_IdMoshtarek, and both sub classes name their
    /// key IdSubMoshtarek.
    /// </summary>
    public class tbl_MoshtarekSubTel
    {
       public int IdSubMoshtarek { get; set; }
      public int? R_IdMoshtarek { get; set; }
      public string SubName { get; set; }
      public string TelMoshtarek { get; set; }
      } //End tbl_MoshtarekSubTel Class
  
  
    /// <summary>
    /// txtTedad is the only number; every other cmb and txt field is a string.
    /// </summary>
    public class tbl_SetPrinter
    {
       public int IdPrinter { get; set; }
      public string cmbUser { get; set; }
      public string txtDesc { get; set; }
      public string cmbPrinter { get; set; }
      public string cmbFactor { get; set; }
      public int? txtTedad { get; set; }
      public bool? chkSendPrinter { get; set; }
      public bool? chkRaked { get; set; }
      public string txtPath { get; set; }
      public string cmbGroup { get; set; }
      public string cmbGroupChap { get; set; }
      } //End tbl_SetPrinter Class
  
  
    /// <summary>
    /// Olaviyat is int?, so ordering groups by it must decide where null values fall; the chk
    /// fields are independent bool? switches.
    /// </summary>
    public class tbl_SetPrinterGroup
    {
       public int IdGroup { get; set; }
      public int? Olaviyat { get; set; }
      public string DescGroup { get; set; }
      public bool? chkMaliyat { get; set; }
      public bool? chkService { get; set; }
      public bool? chkRaked { get; set; }
      public bool? chkCurBastehBandi { get; set; }
      public bool? chkFormDaryaft { get; set; }
      public bool? chkHamle { get; set; }
      } //End tbl_SetPrinterGroup Class
  
  
    /// <summary>
    /// Holds the first three fields of tbl_SetPrinterGroup without its chk switches.
    /// </summary>
    public class tbl_SetPrinterGroupChap
    {
       public int IdGroup { get; set; }
      public int? Olaviyat { get; set; }
      public string DescGroup { get; set; }
      } //End tbl_SetPrinterGroupChap Class
  
  
    /// <summary>
    /// Its shape is identical to tbl_Item, so the same reading code fits either class.
    /// </summary>
    public class tbl_Vahed
    {
       public int IdDesc { get; set; }
      public string DescItem { get; set; }
      public int? ItemFound { get; set; }
      } //End tbl_Vahed Class
  
  
}
