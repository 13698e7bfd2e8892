/*
 * Reads and writes person records in the tbl_Moshtarek SQL Server table; each method opens its own
 * connection from the connection string it is given and closes it when its using block ends.
 * Single records are copied column by column into PersonInfo. Lists come back as a DataTable or a
 * List<PersonInfo>, and InsertPerson and UpdatePerson turn a PersonInfo back into command
 * parameters. Removal is a flag: DeletePerson sets IsRaked to 1 and GetPerson still loads such a
 * row as inactive. The list, role, lookup, duplicate, mobile and advertising queries leave removed
 * rows out. The class keeps no state between calls, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Peltavex.ViewModels.Common.Enums;
using Peltavex.ViewModels.Communication;
using Peltavex.ViewModels.Person;

namespace Peltavex.DataLayer.Person
{
    /// <summary>
    /// Holds no fields. Every method takes the connection string as its last argument, so one
    /// instance can work against any database that has these tables.
    /// </summary>
    public class PersonDAL
    {

        /// <summary>
        /// Loads every column of the person whose IdMoshtarek equals idMoshtarek and returns null
        /// when no row has that id. Rows with IsRaked set are returned too, with IsActive false.
        /// Text columns go through ToString, so a NULL text column arrives as an empty string
        /// rather than null. If the object is later saved, those fields are written back as empty
        /// strings, because the save methods turn only null into NULL.
        /// </summary>
        public PersonInfo GetPerson(int idMoshtarek, string connectionString)
        {
            // Stays null unless the reader finds a row, which is how a caller tells a missing id
            // from a found one.
            PersonInfo info = null;

            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {
                string query = @"SELECT *
                  FROM tbl_Moshtarek
                  WHERE IdMoshtarek=@Id";

                // The id is sent as a parameter and not joined into the SQL text; every query in
                // this class passes its inputs this way.
                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@Id", idMoshtarek);

                con.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                // Only the first row is read; the WHERE clause matches a single IdMoshtarek value.
                if (dr.Read())
                {
                    info = new PersonInfo();

                    // ==========================
                    // IDENTIFICATION
                    // ==========================
                    info.Id = Convert.ToInt32(
                        dr["IdMoshtarek"]);

                    info.Code =
                        dr["CodeMoshtarek"].ToString();

                    info.Name =
                        dr["NameMoshtarek"].ToString();

                    info.NationalCode =
                        dr["CodeMelli"].ToString();

                    info.NationalId =
                        dr["NationalId"].ToString();

                    info.EconomicCode =
                        dr["codeEkhesadi"].ToString();

                    // ==========================
                    // CONTACT
                    // ==========================
                    info.MainMobile =
                        dr["Mobile"].ToString();

                    info.MainPhone =
                        dr["Telphone"].ToString();

                    info.MainAddress =
                        dr["Address"].ToString();

                    // ==========================
                    // LOCATION
                    // ==========================
                    info.Province =
                        dr["txtOstan"].ToString();

                    info.County =
                        dr["txtSharestan"].ToString();

                    info.City =
                        dr["txtShar"].ToString();

                    info.Region =
                        dr["Mantagheh"].ToString();

                    info.Area =
                        dr["Nahiyeh"].ToString();

                    info.PostalCode =
                        dr["CodePosti"].ToString();

                    // ==========================
                    // EXTRA
                    // ==========================
                    info.CardNumber =
                        dr["txtKartNumber"].ToString();

                    info.Description =
                        dr["DescMoshtarek"].ToString();

                    info.InternalNote =
                        dr["DescForUser"].ToString();

                    info.Email =
                        dr["Email"].ToString();

                    info.Website =
                        dr["Website"].ToString();

                    info.BirthDate =
                        dr["DateTavolad"].ToString();

                    // A NULL in any of the four flag columns reads as false. The DBNull test comes
                    // first because Convert.ToBoolean throws on DBNull, and && skips the
                    // conversion when the test fails.
                    info.IsGoodCustomer =
                        dr["IsGood"] != DBNull.Value &&
                        Convert.ToBoolean(dr["IsGood"]);

                    info.IsBadCustomer =
                        dr["IsBad"] != DBNull.Value &&
                        Convert.ToBoolean(dr["IsBad"]);

                    info.IsSpecialCustomer =
                        dr["chkCurVizheh"] != DBNull.Value &&
                        Convert.ToBoolean(
                            dr["chkCurVizheh"]);

                    info.IsCheapCustomer =
                        dr["chkCurArzan"] != DBNull.Value &&
                        Convert.ToBoolean(
                            dr["chkCurArzan"]);
                    info.AccountingCode =
                        dr["CodeHesabdari"].ToString();

                    info.AccountingDescription =
                        dr["DescCodeHesabdari"].ToString();

                    info.DateEshterak = dr["DateEshterak"].ToString();


                    // Gender values other than "1", "2" and "3", including NULL, which ToString
                    // turns into an empty string, become GenderType.Unknown.
                    switch (dr["cmbGender"].ToString())
                    {
                        case "1":
                            info.Gender = GenderType.Male;
                            break;

                        case "2":
                            info.Gender = GenderType.Female;
                            break;

                        case "3":
                            info.Gender = GenderType.Other;
                            break;

                        default:
                            info.Gender = GenderType.Unknown;
                            break;
                    }
                    // The two category codes stay null when the column is NULL, so a person
                    // without a category keeps null here. The save methods then write NULL back,
                    // not 0.
                    info.Category1Id =
    dr["CodeDasteh1"] != DBNull.Value
        ? Convert.ToInt32(dr["CodeDasteh1"])
        : (int?)null;

                    info.Category2Id =
                        dr["CodeDasteh2"] != DBNull.Value
                            ? Convert.ToInt32(dr["CodeDasteh2"])
                            : (int?)null;

                    // A NULL discount, increase or shipping amount reads as 0.
                    info.DiscountPercent =
                        dr["TakhfifDarsad"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["TakhfifDarsad"]);

                    info.IncreasePercent =
                        dr["AddDarsad"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AddDarsad"]);

                    // A NULL PersonType becomes the enum's zero value. Otherwise the stored byte
                    // is cast straight to PersonType, so a number with no named member still loads
                    // as that number.
                    info.PersonType =
                        dr["PersonType"] == DBNull.Value ? default(PersonType) : (PersonType)Convert.ToByte(dr["PersonType"]);

                    // A removed person (IsRaked 1) loads as inactive.
                    info.IsActive =
                        dr["IsRaked"] == DBNull.Value || !Convert.ToBoolean(dr["IsRaked"]);

                    info.ShippingAmount =
                        dr["CurHamle"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["CurHamle"]);

                    // A stored image comes back as its raw byte array. NULL leaves Image null,
                    // which both save methods write back as NULL.
                    info.Image = dr["Image"] == DBNull.Value
                            ? null
                            : (byte[])dr["Image"];
                }
            }

            return info;
        }

        /// <summary>
        /// Finds another active person who already uses the given mobile number. Rows with
        /// IdMoshtarek equal to id are excluded, so a person being edited does not clash with their
        /// own stored number. A null, empty or whitespace mobile returns null without querying, so
        /// blank numbers are never reported as duplicates. If several rows match, TOP 1 has no
        /// ORDER BY, so any one of them may come back. Only id, code, name and mobile are filled
        /// in.
        /// </summary>
        public PersonInfo GetDuplicateMobile(int id, string mobile, string connectionString)
        {
            if (string.IsNullOrWhiteSpace(mobile)) return null;

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"SELECT TOP 1
                IdMoshtarek,
                CodeMoshtarek,
                NameMoshtarek,
                Mobile
              FROM tbl_Moshtarek
              WHERE
                    Mobile=@Mobile
                AND IdMoshtarek<>@Id
                AND IsRaked=0";

                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@Mobile", mobile);
                cmd.Parameters.AddWithValue("@Id", id);

                con.Open();

                SqlDataReader dr = cmd.ExecuteReader();

                if (!dr.Read())
                    return null;

                PersonInfo info = new PersonInfo();

                info.Id = Convert.ToInt32(dr["IdMoshtarek"]);
                info.Code = dr["CodeMoshtarek"].ToString();
                info.Name = dr["NameMoshtarek"].ToString();
                info.MainMobile = dr["Mobile"].ToString();

                return info;
            }
        }
        /// <summary>
        /// Returns true when at least one active person other than id has this CodeMelli value.
        /// Blank input returns false without a query. Unlike GetDuplicateMobile, it only reports
        /// whether a clash exists, not who holds the code. Example: if one active row holds the
        /// code under id 7, calling with id 7 gives false and calling with id 9 gives true.
        /// </summary>
        public bool CheckDuplicateNationalCode(int id, string nationalCode, string connectionString)
        {
            if (string.IsNullOrWhiteSpace(nationalCode))
                return false;

            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"SELECT COUNT(*)
          FROM tbl_Moshtarek
          WHERE
                CodeMelli = @CodeMelli
            AND IdMoshtarek <> @Id
            AND IsRaked = 0";

                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@CodeMelli", nationalCode);
                cmd.Parameters.AddWithValue("@Id", id);

                con.Open();

                // COUNT(*) always yields one row, so ExecuteScalar returns a number even when
                // nothing matches, and that number is then 0.
                int count = Convert.ToInt32(cmd.ExecuteScalar());

                return count > 0;
            }
        }
        /// <summary>
        /// Adds one row built from info. The caller supplies Code and DateEshterak, and
        /// GeneratePersonCode can produce the next code. IdMoshtarek is not in the column list and
        /// is not read back into info. DateNew is stamped at save time, and IsRaked is stored as
        /// the inverse of IsActive. The duplicate checks are not called here and must be run
        /// separately.
        /// </summary>
        public void InsertPerson(PersonInfo info,
            string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query = @"INSERT INTO tbl_Moshtarek
                (
                    DateEshterak,
                    CodeMoshtarek,
                    NameMoshtarek,
                    FirstName,
                    LastName,
                    CompanyName,
                    PersonType,
                    Telphone,
                    Mobile,
                    Address,
                    Mantagheh,
                    Nahiyeh,
                    DescMoshtarek,
                    DateTavolad,
                    CodeMelli,
                    NationalId,
                    codeEkhesadi,
                    DescForUser,
                    TakhfifDarsad,
                    AddDarsad,
                    chkCurVizheh,
                    chkCurArzan,
                    cmbGender,
                    txtKartNumber,
                    txtOstan,
                    txtSharestan,
                    txtShar,
                    CodePosti,
                    CodeHesabdari,
                    DescCodeHesabdari,
                    CodeDasteh1,
                    CodeDasteh2,
                    Email,
                    Website,
                    Image,
                    UserNew,
                    DateNew,
                    IsGood,
                    IsBad,
                    IsRaked,
                    CurHamle
                )
                VALUES
                (
                    @DateEshterak,
                    @CodeMoshtarek,
                    @NameMoshtarek,
                    @FirstName,
                    @LastName,
                    @CompanyName,
                    @PersonType,
                    @Telphone,
                    @Mobile,
                    @Address,
                    @Mantagheh,
                    @Nahiyeh,
                    @DescMoshtarek,
                    @DateTavolad,
                    @CodeMelli,
                    @NationalId,
                    @codeEkhesadi,
                    @DescForUser,
                    @TakhfifDarsad,
                    @AddDarsad,
                    @chkCurVizheh,
                    @chkCurArzan,
                    @cmbGender,
                    @txtKartNumber,
                    @txtOstan,
                    @txtSharestan,
                    @txtShar,
                    @CodePosti,
                    @CodeHesabdari,
                    @DescCodeHesabdari,
                    @CodeDasteh1,
                    @CodeDasteh2,
                    @Email,
                    @Website,
                    @Image,
                    @UserNew,
                    @DateNew,
                    @IsGood,
                    @IsBad,
                    @IsRaked,
                    @CurHamle
                )";

                SqlCommand cmd = new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@DateEshterak", info.DateEshterak);
                cmd.Parameters.AddWithValue("@CodeMoshtarek", info.Code);
                cmd.Parameters.AddWithValue("@NameMoshtarek", info.Name);

                // FirstName, LastName and CompanyName are always written as NULL, whatever info
                // holds. As a result, LookupPersons can never match rows saved here through those
                // three columns.
                cmd.Parameters.AddWithValue("@FirstName", DBNull.Value);
                cmd.Parameters.AddWithValue("@LastName", DBNull.Value);
                cmd.Parameters.AddWithValue("@CompanyName", DBNull.Value);

                // The enum is cast to byte, the same width GetPerson reads back with
                // Convert.ToByte.
                cmd.Parameters.AddWithValue("@PersonType",
                    (byte)info.PersonType);

                // A null string becomes DBNull.Value so the column gets NULL, while an empty
                // string is stored as an empty string. The cast to object is needed because both
                // sides of ?? must share a type. Placing the cast on either side, as the lines
                // below do, has the same effect.
                cmd.Parameters.AddWithValue(
                    "@Telphone", info.MainPhone ?? (object)DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Mobile", info.MainMobile ?? (object)DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Address", info.MainAddress ?? (object)DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Mantagheh", (object)info.Region ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Nahiyeh", (object)info.Area ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DescMoshtarek", (object)info.Description ?? DBNull.Value);
                cmd.Parameters.AddWithValue(
                    "@DateTavolad", (object)info.BirthDate ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeMelli", (object)info.NationalCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@NationalId", (object)info.NationalId ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@codeEkhesadi", (object)info.EconomicCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DescForUser", (object)info.InternalNote ?? DBNull.Value);

                // Discount, increase and shipping amounts are decimals and cannot be null, so they
                // are sent as they are. A 0 that GetPerson produced from a NULL column is written
                // back as 0.
                cmd.Parameters.AddWithValue(
                    "@TakhfifDarsad", info.DiscountPercent);

                cmd.Parameters.AddWithValue(
                    "@AddDarsad", info.IncreasePercent);

                cmd.Parameters.AddWithValue(
                    "@chkCurVizheh", info.IsSpecialCustomer);

                cmd.Parameters.AddWithValue(
                    "@chkCurArzan", info.IsCheapCustomer);

                // Gender is stored as its integer value. GetPerson maps the stored text "1", "2"
                // and "3" back to Male, Female and Other, and anything else to Unknown.
                cmd.Parameters.AddWithValue(
                    "@cmbGender", (int)info.Gender);

                cmd.Parameters.AddWithValue(
                    "@txtKartNumber", (object)info.CardNumber ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@txtOstan", (object)info.Province ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@txtSharestan", (object)info.County ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@txtShar", (object)info.City ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodePosti", (object)info.PostalCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeHesabdari", (object)info.AccountingCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DescCodeHesabdari", (object)info.AccountingDescription ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeDasteh1", (object)info.Category1Id ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeDasteh2", (object)info.Category2Id ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Email", (object)info.Email ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Website", (object)info.Website ?? DBNull.Value);

                // Both branches create the parameter with an explicit VarBinary type, so a NULL
                // image is still sent as binary. AddWithValue with DBNull.Value would not carry
                // that type.
                if (info.Image == null)
                {
                    cmd.Parameters.Add("@Image", SqlDbType.VarBinary)
         .Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters.Add("@Image", SqlDbType.VarBinary)
         .Value = info.Image;
                }

                // UserNew and DateNew record who created the row and when. UpdatePerson does not
                // touch these two columns.
                cmd.Parameters.AddWithValue(
                    "@UserNew", info.UserNew ?? (object)DBNull.Value);

                // DateTime.Now is the local clock of the machine running this code, not the
                // database server's clock.
                cmd.Parameters.AddWithValue(
                    "@DateNew", DateTime.Now);

                cmd.Parameters.AddWithValue(
                    "@IsGood", info.IsGoodCustomer);

                cmd.Parameters.AddWithValue(
                    "@IsBad", info.IsBadCustomer);

                // IsRaked is the inverse of IsActive. A person saved as inactive is inserted
                // already marked removed and is hidden from every query that filters on IsRaked.
                cmd.Parameters.AddWithValue(
                    "@IsRaked", !info.IsActive);

                cmd.Parameters.AddWithValue(
                    "@CurHamle", info.ShippingAmount);

                // The connection opens only after all parameters are built, so it is held just for
                // the single ExecuteNonQuery.
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Overwrites every column in the SET list of the row whose IdMoshtarek equals info.Id with
        /// the values in info. Any field left null or at its default in info replaces what was
        /// stored. When no row has that id, the statement changes nothing and raises no error,
        /// because the affected-row count is ignored. Setting IsActive to true writes IsRaked 0,
        /// which restores a row removed by DeletePerson.
        /// </summary>
        public void UpdatePerson(PersonInfo info,
            string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                // CodeMoshtarek and DateEshterak are not in the SET list, so a person's code and
                // joining date stay as they were inserted.
                string query = @"UPDATE tbl_Moshtarek
            SET
            NameMoshtarek=@NameMoshtarek,
            FirstName=@FirstName,
            LastName=@LastName,
            CompanyName=@CompanyName,
            PersonType=@PersonType,
            Telphone=@Telphone,
            Mobile=@Mobile,
            Address=@Address,
            Mantagheh=@Mantagheh,
            Nahiyeh=@Nahiyeh,
            DescMoshtarek=@DescMoshtarek,
            DateTavolad=@DateTavolad,
            CodeMelli=@CodeMelli,
            NationalId=@NationalId,
            codeEkhesadi=@codeEkhesadi,
            DescForUser=@DescForUser,
            TakhfifDarsad=@TakhfifDarsad,
            AddDarsad=@AddDarsad,
            chkCurVizheh=@chkCurVizheh,
            chkCurArzan=@chkCurArzan,
            cmbGender=@cmbGender,
            txtKartNumber=@txtKartNumber,
            txtOstan=@txtOstan,
            txtSharestan=@txtSharestan,
            txtShar=@txtShar,
            CodePosti=@CodePosti,
            CodeHesabdari=@CodeHesabdari,
            DescCodeHesabdari=@DescCodeHesabdari,
            CodeDasteh1=@CodeDasteh1,
            CodeDasteh2=@CodeDasteh2,
            Email=@Email,
            Website=@Website,
            Image=@Image,
            UserEdit=@UserEdit,
            DateEdit=@DateEdit,
            IsGood=@IsGood,
            IsBad=@IsBad,
            IsRaked=@IsRaked,
            CurHamle=@CurHamle
            WHERE IdMoshtarek=@IdMoshtarek";

                SqlCommand cmd = new SqlCommand(query, con);

                // @IdMoshtarek is used only in the WHERE clause to pick the row; the id itself is
                // never changed.
                cmd.Parameters.AddWithValue("@IdMoshtarek", info.Id);
                cmd.Parameters.AddWithValue("@NameMoshtarek", info.Name);

                cmd.Parameters.AddWithValue("@FirstName", DBNull.Value);
                cmd.Parameters.AddWithValue("@LastName", DBNull.Value);
                cmd.Parameters.AddWithValue("@CompanyName", DBNull.Value);

                cmd.Parameters.AddWithValue("@PersonType",
                    (byte)info.PersonType);

                cmd.Parameters.AddWithValue(
                    "@Telphone", info.MainPhone ?? (object)DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Mobile", info.MainMobile ?? (object)DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Address", info.MainAddress ?? (object)DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Mantagheh", (object)info.Region ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Nahiyeh", (object)info.Area ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DescMoshtarek", (object)info.Description ?? DBNull.Value);
                cmd.Parameters.AddWithValue(
                    "@DateTavolad", (object)info.BirthDate ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeMelli", (object)info.NationalCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@NationalId", (object)info.NationalId ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@codeEkhesadi", (object)info.EconomicCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DescForUser", (object)info.InternalNote ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@TakhfifDarsad", info.DiscountPercent);

                cmd.Parameters.AddWithValue(
                    "@AddDarsad", info.IncreasePercent);

                cmd.Parameters.AddWithValue(
                    "@chkCurVizheh", info.IsSpecialCustomer);

                cmd.Parameters.AddWithValue(
                    "@chkCurArzan", info.IsCheapCustomer);

                cmd.Parameters.AddWithValue(
                    "@cmbGender", info.Gender);

                cmd.Parameters.AddWithValue(
                    "@txtKartNumber", (object)info.CardNumber ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@txtOstan", (object)info.Province ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@txtSharestan", (object)info.County ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@txtShar", (object)info.City ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodePosti", (object)info.PostalCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeHesabdari", (object)info.AccountingCode ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DescCodeHesabdari", (object)info.AccountingDescription ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeDasteh1", (object)info.Category1Id ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@CodeDasteh2", (object)info.Category2Id ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Email", (object)info.Email ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@Website", (object)info.Website ?? DBNull.Value);

                // A null Image clears the stored picture, because the column is set to NULL rather
                // than left as it was.
                if (info.Image == null)
                {
                    cmd.Parameters.Add("@Image", SqlDbType.VarBinary)
     .Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters.Add("@Image", SqlDbType.VarBinary)
     .Value = info.Image;
                }

                // UserEdit and DateEdit record the last change, and DateEdit takes the local clock
                // at save time, as DateNew does on insert.
                cmd.Parameters.AddWithValue(
                    "@UserEdit", (object)info.UserEdit ?? DBNull.Value);

                cmd.Parameters.AddWithValue(
                    "@DateEdit", DateTime.Now);

                cmd.Parameters.AddWithValue(
                    "@IsGood", info.IsGoodCustomer);

                cmd.Parameters.AddWithValue(
                    "@IsBad", info.IsBadCustomer);

                cmd.Parameters.AddWithValue(
                    "@IsRaked", !info.IsActive);

                cmd.Parameters.AddWithValue(
                    "@CurHamle", info.ShippingAmount);

                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Removes a person by setting IsRaked to 1. The row stays in the table, GetPerson still
        /// loads it with IsActive false, and UpdatePerson with IsActive true brings it back.
        /// Calling this twice, or with an id no row has, changes nothing further and raises no
        /// error.
        /// </summary>
        public void DeletePerson(int idMoshtarek,
            string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query = @"UPDATE tbl_Moshtarek
                  SET IsRaked = 1
                  WHERE IdMoshtarek = @Id";

                SqlCommand cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@Id", idMoshtarek);

                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Returns all active people ordered by CodeMoshtarek, as a DataTable with the listed
        /// columns. IsRaked is included but is 0 on every row because of the filter. Rows whose
        /// IsRaked is NULL are also left out, since NULL = 0 is not true in SQL.
        /// </summary>
        public DataTable GetPersons(string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {

                string query = @"SELECT
                IdMoshtarek,
                CodeMoshtarek,
                NameMoshtarek,
                Mobile,
                Telphone,
                CodeMelli,
                DateEshterak,
                IsRaked,
                Address
                FROM tbl_Moshtarek
                WHERE IsRaked = 0
                ORDER BY CodeMoshtarek";

                // Fill opens a closed connection and closes it again afterwards, which is why this
                // method has no con.Open.
                SqlDataAdapter da = new SqlDataAdapter(query, con);

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }
        }
        /// <summary>
        /// Proposes the next person code as one more than the highest CodeMoshtarek, counting
        /// removed rows too. An empty table gives "1"; if the highest code is 57, the result is
        /// "58". Nothing is written or reserved, so two calls made before an insert return the same
        /// code.
        /// </summary>
        public string GeneratePersonCode(string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {

                string query = @"SELECT
                ISNULL(MAX(CodeMoshtarek),0)+1
                FROM tbl_Moshtarek";

                SqlCommand cmd =
                    new SqlCommand(query, con);

                con.Open();

                return cmd.ExecuteScalar().ToString();
            }
        }

        /// <summary>
        /// Lists the id and name of active people linked to the role whose RoleKey equals roleKey
        /// through an active tbl_MoshtarekRole row, sorted by name. Inactive links and removed
        /// people are left out. A person with more than one active link to roles sharing this key
        /// appears once per link, because the joins do not remove duplicates.
        /// </summary>
        public DataTable GetPersonsByRole(string roleKey, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query = @"SELECT
                  M.IdMoshtarek,
                  M.NameMoshtarek
                  FROM tbl_Moshtarek M
                  INNER JOIN tbl_MoshtarekRole MR
                         ON M.IdMoshtarek = MR.IdMoshtarek
                  INNER JOIN tbl_Role R
                         ON R.IdRole = MR.IdRole
                  WHERE
                        M.IsRaked = 0
                    AND MR.IsActive = 1
                    AND R.RoleKey = @RoleKey
                  ORDER BY
                  M.NameMoshtarek";

                SqlDataAdapter da =
                    new SqlDataAdapter(query, con);

                da.SelectCommand.Parameters.AddWithValue(
                    "@RoleKey",
                    roleKey);

                DataTable dt = new DataTable();

                da.Fill(dt);

                return dt;
            }
        }


        /// <summary>
        /// Searches active people for searchText anywhere in the name, code, mobile, first name,
        /// last name or company name. It returns at most topCount rows, ordered by name, with Id,
        /// Code and Name as column aliases. Example: "12" matches the code "1203" and a mobile
        /// ending in "12". An empty searchText matches every row that has at least one non-NULL
        /// searched column, and topCount 0 returns no rows. The characters % and _ inside
        /// searchText act as LIKE wildcards, because the text is placed inside the pattern.
        /// </summary>
        public DataTable LookupPersons(
     string searchText,
     int topCount,
     string connectionString)
        {
            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {

                string query = @"

                SELECT TOP (@TopCount)

                IdMoshtarek      AS Id,
                CodeMoshtarek    AS Code,
                NameMoshtarek    AS Name,
                Mobile,
                Telphone,
                DateEshterak

                FROM tbl_Moshtarek

                WHERE
                    IsRaked = 0 
                And 
                (
                      NameMoshtarek LIKE '%' + @Search + '%'
                   OR CodeMoshtarek LIKE '%' + @Search + '%'
                   OR Mobile LIKE '%' + @Search + '%'
                   OR FirstName LIKE '%' + @Search + '%'
                   OR LastName LIKE '%' + @Search + '%'
                   OR CompanyName LIKE '%' + @Search + '%'
                )

                ORDER BY NameMoshtarek";

                SqlDataAdapter da =
                    new SqlDataAdapter(query, con);

                // TOP written in parentheses accepts a parameter, so the row limit is passed the
                // same way as the search text.
                da.SelectCommand.Parameters.AddWithValue(
                    "@TopCount",
                    topCount);

                da.SelectCommand.Parameters.AddWithValue(
                    "@Search",
                    searchText);

                DataTable dt = new DataTable();

                da.Fill(dt);

                return dt;
            }
        }

        #region Person Search
        /// <summary>
        /// Returns the active person whose mobile exactly equals the given number, or null when
        /// none does. When several active people share the number, ORDER BY IdMoshtarek DESC picks
        /// the one with the highest id. Only id, code, name and mobile are filled in.
        /// </summary>
        public PersonInfo GetPersonByMobile(
    string mobile,
    string connectionString)
        {
            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(@"
            SELECT TOP 1
                IdMoshtarek,
                CodeMoshtarek,
                NameMoshtarek,
                Mobile
            FROM dbo.tbl_Moshtarek
            WHERE IsRaked = 0
              AND Mobile = @Mobile
            ORDER BY IdMoshtarek DESC;", con))
                {
                    // The parameter is typed NVarChar with size 20. A longer value is cut to its
                    // first 20 characters before it is sent and is compared in that shortened
                    // form.
                    cmd.Parameters.Add(
                        "@Mobile",
                        SqlDbType.NVarChar,
                        20).Value = mobile;

                    con.Open();

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        if (!dr.Read())
                            return null;

                        // Convert.ToString turns a DBNull column into an empty string, so none of
                        // these four text fields comes back null.
                        return new PersonInfo
                        {
                            Id =
                                Convert.ToInt32(
                                    dr["IdMoshtarek"]),

                            Code =
                                Convert.ToString(
                                    dr["CodeMoshtarek"]),

                            Name =
                                Convert.ToString(
                                    dr["NameMoshtarek"]),

                            MainMobile =
                                Convert.ToString(
                                    dr["Mobile"])
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Reports the lowest and highest CodeMoshtarek, and the row count, for the rows that
        /// GetPersonsByCodeRange, GetPersonCountByCodeRange and GetPersonsWithMobile select. Those
        /// are rows that are not removed and whose mobile is not blank after trimming spaces. A
        /// NULL IsRaked counts as not removed here, unlike in the queries that test IsRaked = 0. An
        /// aggregate with no GROUP BY yields one row; with no such people it holds MinCode 0,
        /// MaxCode 0 and PersonCount 0.
        /// </summary>
        public AdvertisingPersonRangeInfo GetAdvertisingPersonRange(
    string connectionString)
        {
            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(@"
            SELECT
                ISNULL(MIN(CodeMoshtarek), 0) AS MinCode,
                ISNULL(MAX(CodeMoshtarek), 0) AS MaxCode,
                COUNT(*) AS PersonCount
            FROM tbl_Moshtarek
            WHERE
                ISNULL(IsRaked, 0) = 0
                AND Mobile IS NOT NULL
                AND LTRIM(RTRIM(Mobile)) <> ''
            ", con))
                {
                    con.Open();

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        if (!dr.Read())
                        {
                            return new AdvertisingPersonRangeInfo();
                        }

                        // Example: qualifying people with codes 3, 8 and 15 give MinCode 3,
                        // MaxCode 15 and PersonCount 3. PersonCount counts rows, so it need not
                        // equal MaxCode - MinCode + 1.
                        return new AdvertisingPersonRangeInfo
                        {
                            MinCode =
                                Convert.ToInt32(dr["MinCode"]),

                            MaxCode =
                                Convert.ToInt32(dr["MaxCode"]),

                            PersonCount =
                                Convert.ToInt32(dr["PersonCount"])
                        };
                    }
                }
            }
        }


        /// <summary>
        /// Returns people whose code lies from fromCode to toCode, inclusive at both ends, who are
        /// not removed and have a non-blank mobile, ordered by code. The filter is the same one
        /// GetAdvertisingPersonRange uses. Example: bounds 10 and 20 include codes 10 and 20
        /// themselves. A fromCode greater than toCode gives an empty list, not an error.
        /// </summary>
        public List<PersonInfo> GetPersonsByCodeRange(
    int fromCode,
    int toCode,
    string connectionString)
        {
            // The list is created before the query, so a range with no matches returns an empty
            // list rather than null.
            List<PersonInfo> result =
                new List<PersonInfo>();

            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(@"
            SELECT
                IdMoshtarek,
                CodeMoshtarek,
                NameMoshtarek,
                Mobile
            FROM tbl_Moshtarek
            WHERE
                CodeMoshtarek BETWEEN
                    @FromCode AND @ToCode
                AND ISNULL(IsRaked, 0) = 0
                AND Mobile IS NOT NULL
                AND LTRIM(RTRIM(Mobile)) <> ''
            ORDER BY CodeMoshtarek
            ", con))
                {
                    cmd.Parameters.AddWithValue(
                        "@FromCode",
                        fromCode);

                    cmd.Parameters.AddWithValue(
                        "@ToCode",
                        toCode);

                    con.Open();

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Only the four selected columns are filled in; the other PersonInfo
                            // fields keep their defaults.
                            result.Add(new PersonInfo
                            {
                                Id =
                                    Convert.ToInt32(
                                        dr["IdMoshtarek"]),

                                Code =
                                    Convert.ToString(
                                        dr["CodeMoshtarek"]),

                                Name =
                                    Convert.ToString(
                                        dr["NameMoshtarek"]),

                                MainMobile =
                                    Convert.ToString(
                                        dr["Mobile"])
                            });
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Counts, without loading them, the rows GetPersonsByCodeRange would return for the same
        /// bounds, using the same WHERE clause. The two results agree as long as the table does not
        /// change between the calls.
        /// </summary>
        public int GetPersonCountByCodeRange(
    int fromCode,
    int toCode,
    string connectionString)
        {
            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(@"
            SELECT
                COUNT(*)
            FROM tbl_Moshtarek
            WHERE
                CodeMoshtarek BETWEEN
                    @FromCode AND @ToCode
                AND ISNULL(IsRaked, 0) = 0
                AND Mobile IS NOT NULL
                AND LTRIM(RTRIM(Mobile)) <> ''
            ", con))
                {
                    cmd.Parameters.AddWithValue(
                        "@FromCode",
                        fromCode);

                    cmd.Parameters.AddWithValue(
                        "@ToCode",
                        toCode);

                    con.Open();

                    return Convert.ToInt32(
                        cmd.ExecuteScalar());
                }
            }
        }
        /// <summary>
        /// Returns every person who passes the same filter regardless of code: not removed and with
        /// a mobile that is not blank after trimming. There is no ORDER BY, so the list order is
        /// whatever the database returns and may differ between calls.
        /// </summary>
        public List<PersonInfo> GetPersonsWithMobile(
    string connectionString)
        {
            List<PersonInfo> list =
                new List<PersonInfo>();

            using (SqlConnection con =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(@"
            SELECT
                IdMoshtarek,
                CodeMoshtarek,
                NameMoshtarek,
                Mobile
            FROM tbl_Moshtarek
            WHERE
                ISNULL(IsRaked, 0) = 0
                AND Mobile IS NOT NULL
                AND LTRIM(RTRIM(Mobile)) <> ''
            ", con))
                {
                    con.Open();

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Each row becomes a PersonInfo with only id, code, name and mobile
                            // set; a NULL in any of these text columns becomes an empty string.
                            list.Add(new PersonInfo
                            {
                                Id =
                                    Convert.ToInt32(
                                        dr["IdMoshtarek"]),

                                Code =
                                    Convert.ToString(
                                        dr["CodeMoshtarek"]),

                                Name =
                                    Convert.ToString(
                                        dr["NameMoshtarek"]),

                                MainMobile =
                                    Convert.ToString(
                                        dr["Mobile"])
                            });
                        }
                    }
                }
            }

            return list;
        }
        #endregion
    }
}
