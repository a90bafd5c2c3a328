/*
 * Wraps each phone-book stored procedure in one method: lookups by ID, by mobile number, by mobile
 * and group, by HID and HType, or by name, family and title, plus insert, update and delete. Every
 * method builds a new DbObject and an array of named SqlParameters, then passes the procedure name
 * to DbObject.RunProcedure. Lookups cast the result to the typed DSSMS dataset under the table
 * name PhoneBook. Writes return the int from the out-parameter overload of RunProcedure. The class
 * keeps no fields, so the methods can be called in any order, and any exception is logged through
 * WebErrorLog and turned into an empty DSSMS or 0 instead of being thrown.
 */
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
namespace PayamakDAL.DAL
{
    /// <summary>
    /// Marking the class as a data object, with each method tagged Fill, Insert, Update or Delete,
    /// lets design-time tools such as an ObjectDataSource offer these methods for data binding.
    /// </summary>
    [System.ComponentModel.DataObject(true)]
    public class _PhoneBook
    {
        /// <summary>
        /// Looks up one entry by its int ID; when the caller passes a string, C# picks the
        /// mobile-number overload below instead.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public DSSMS SelectRow(int ID)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("ID",ID),
                };
                // The cast assumes RunProcedure handed back a DSSMS; if it returns any other
                // DataSet type, the InvalidCastException ends in the catch below like a database
                // error would.
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_SelectRow", prm, "PhoneBook");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                // A failed lookup is logged and answered with a new, unfilled DSSMS, so a caller
                // that only counts rows cannot tell a database error from a search that matched
                // nothing.
                return new DSSMS();
            }
        }
        
        /// <summary>
        /// Same pattern as the ID lookup, but it matches on a mobile number, sent as the parameter
        /// named mob to sp_PhoneBook_SelectRow_ByMob.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public DSSMS SelectRow(string mob)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("mob",mob),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_SelectRow_ByMob", prm, "PhoneBook");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        /// <summary>
        /// Narrows the mobile lookup to one group: Mob is sent as a string and GroupID as a boxed
        /// short, so SqlParameter infers a smallint type for it.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public DSSMS SelectRowGID(string Mob,short GroupID)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("Mob",Mob),
                    new SqlParameter("GroupID",GroupID),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_SelectRow_ByMobAndGroup", prm, "PhoneBook");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        /// <summary>
        /// Takes the same single mob parameter as SelectRow(string) but runs a separate procedure,
        /// sp_PhoneBook_SelectRow_MobBlackList, and fills the same PhoneBook table name in the
        /// result.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public DSSMS SelectRowMob(string mob)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("mob",mob),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_SelectRow_MobBlackList", prm, "PhoneBook");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        /// <summary>
        /// Finds entries by the HID and HType pair; HID goes as an int and HType as a short, the
        /// same types InsertRow and UpdateRow use for these fields.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public DSSMS SelectRowHID_HType(int HID, short HType)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("HID",HID),
                    new SqlParameter("HType",HType),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_SelectRow_HID_HType", prm, "PhoneBook");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        /// <summary>
        /// Searches by Name, Family and Title through sp_PhoneBook_SelectRowTitle and returns the
        /// whole DSSMS that procedure fills, not a single ID value.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Fill)]
        public DSSMS SelectIDPeople(string Name, string Family, short Title)
        {
            try
            {
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("Name",Name),
                    new SqlParameter("Family",Family),
                    new SqlParameter("Title",Title),
                };
                DSSMS ds = (DSSMS)db.RunProcedure("sp_PhoneBook_SelectRowTitle", prm, "PhoneBook");
                return ds;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");

                return new DSSMS();
            }
        }
        /// <summary>
        /// Sends every field of one new entry to sp_PhoneBook_Insert, with no ID. Each date comes
        /// as a nullable DateTime (the M fields) paired with a string (the SH fields), and the two
        /// are passed as given; neither is derived from the other here.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
        public int InsertRow(string Name, string Family, string FullName, short Title, short GroupID, string Code, string FullCode, string GroupName, bool ST, short Type, int HID, short HType, string Add1, string add2, string Number1, string Number2, string Number3, string Number4, string Number5, string Number6, string Number7, string Number8, string Number9, string Number10, string Mob1, string Mob2, string Mob3, string Mob4, string Mob5, string Mob6, string Mob7, string Mob8, string Mob9, string Mob10, Nullable<DateTime> BirthDayDateM, string BirthDayDateSH, Nullable<DateTime> DateM_1, string DateSH_1, Nullable<DateTime> DateM_2, string DateSH_2, Nullable<DateTime> DateM_3, string DateSH_3, Nullable<DateTime> DateM_4, string DateSH_4, string ZipCode, string MeliCode, string Description, string field1, string field2, string field3, string field4)
        {
            try
            {
                int myID = 0;
                DbObject db = new DbObject();
                // The string given to each SqlParameter is the name sent with the value, so Field1
                // to Field4 and add2 go out with exactly these spellings, whatever the C#
                // arguments are called.
                SqlParameter[] prm = new SqlParameter[] 
                {
                new SqlParameter("Name",Name),
                new SqlParameter("Family",Family),
                new SqlParameter("FullName",FullName),
                new SqlParameter("Title",Title),
                new SqlParameter("GroupID",GroupID),
                new SqlParameter("Code",Code),
                new SqlParameter("FullCode",FullCode),
                new SqlParameter("GroupName",GroupName),
                new SqlParameter("ST",ST),
                new SqlParameter("Type",Type),
                new SqlParameter("HID",HID),
                new SqlParameter("HType",HType),
                new SqlParameter("Add1",Add1),
                new SqlParameter("add2",add2),
                new SqlParameter("Number1",Number1),
                new SqlParameter("Number2",Number2),
                new SqlParameter("Number3",Number3),
                new SqlParameter("Number4",Number4),
                new SqlParameter("Number5",Number5),
                new SqlParameter("Number6",Number6),
                new SqlParameter("Number7",Number7),
                new SqlParameter("Number8",Number8),
                new SqlParameter("Number9",Number9),
                new SqlParameter("Number10",Number10),
                new SqlParameter("Mob1",Mob1),
                new SqlParameter("Mob2",Mob2),
                new SqlParameter("Mob3",Mob3),
                new SqlParameter("Mob4",Mob4),
                new SqlParameter("Mob5",Mob5),
                new SqlParameter("Mob6",Mob6),
                new SqlParameter("Mob7",Mob7),
                new SqlParameter("Mob8",Mob8),
                new SqlParameter("Mob9",Mob9),
                new SqlParameter("Mob10",Mob10),
                new SqlParameter("Field1",field1),
                new SqlParameter("Field2",field2),
                new SqlParameter("Field3",field3),
                new SqlParameter("Field4",field4),

                new SqlParameter("BirthDayDateM",BirthDayDateM),
                new SqlParameter("BirthDayDateSH",BirthDayDateSH),
                new SqlParameter("DateM_1",DateM_1),
                new SqlParameter("DateSH_1",DateSH_1),
                new SqlParameter("DateM_2",DateM_2),
                new SqlParameter("DateSH_2",DateSH_2),
                new SqlParameter("DateM_3",DateM_3),
                new SqlParameter("DateSH_3",DateSH_3),
                new SqlParameter("DateM_4",DateM_4),
                new SqlParameter("DateSH_4",DateSH_4),
                new SqlParameter("ZipCode",ZipCode),
                new SqlParameter("MeliCode",MeliCode),
                new SqlParameter("Description",Description),

                };
                // Returns the int result of RunProcedure. Because the catch below returns 0 on any
                // exception, a 0 from this method may mean the insert failed.
                int ret = db.RunProcedure("sp_PhoneBook_Insert", prm, out myID);
                return ret;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return 0;
            }
        }
        /// <summary>
        /// Takes the same fields as InsertRow, plus the ID of the row to change, and runs
        /// sp_PhoneBook_Update with them.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
        public int UpdateRow(int ID, string Name, string Family, string FullName, short Title, short GroupID, string Code, string FullCode, string GroupName, bool ST, short Type, int HID, short HType, string Add1, string add2, string Number1, string Number2, string Number3, string Number4, string Number5, string Number6, string Number7, string Number8, string Number9, string Number10, string Mob1, string Mob2, string Mob3, string Mob4, string Mob5, string Mob6, string Mob7, string Mob8, string Mob9, string Mob10, Nullable<DateTime> BirthDayDateM, string BirthDayDateSH, Nullable<DateTime> DateM_1, string DateSH_1, Nullable<DateTime> DateM_2, string DateSH_2, Nullable<DateTime> DateM_3, string DateSH_3, Nullable<DateTime> DateM_4, string DateSH_4, string ZipCode, string MeliCode, string Description, string field1, string field2, string field3, string field4)
        {
            try
            {
                int myID = 0;
                DbObject db = new DbObject();
                // The parameters are listed in a slightly different order than in InsertRow, with
                // Mob10 after Field4, but each one still carries its own name.
                SqlParameter[] prm = new SqlParameter[] 
                {
                    new SqlParameter("ID",ID),
                    new SqlParameter("Name",Name),
                    new SqlParameter("Family",Family),
                    new SqlParameter("FullName",FullName),
                    new SqlParameter("Title",Title),
                    new SqlParameter("GroupID",GroupID),
                    new SqlParameter("Code",Code),
                    new SqlParameter("FullCode",FullCode),
                    new SqlParameter("GroupName",GroupName),
                    new SqlParameter("ST",ST),
                    new SqlParameter("Type",Type),
                    new SqlParameter("HID",HID),
                    new SqlParameter("HType",HType),
                    new SqlParameter("Add1",Add1),
                    new SqlParameter("add2",add2),
                    new SqlParameter("Number1",Number1),
                    new SqlParameter("Number2",Number2),
                    new SqlParameter("Number3",Number3),
                    new SqlParameter("Number4",Number4),
                    new SqlParameter("Number5",Number5),
                    new SqlParameter("Number6",Number6),
                    new SqlParameter("Number7",Number7),
                    new SqlParameter("Number8",Number8),
                    new SqlParameter("Number9",Number9),
                    new SqlParameter("Number10",Number10),
                    new SqlParameter("Mob1",Mob1),
                    new SqlParameter("Mob2",Mob2),
                    new SqlParameter("Mob3",Mob3),
                    new SqlParameter("Mob4",Mob4),
                    new SqlParameter("Mob5",Mob5),
                    new SqlParameter("Mob6",Mob6),
                    new SqlParameter("Mob7",Mob7),
                    new SqlParameter("Mob8",Mob8),
                    new SqlParameter("Mob9",Mob9),
                    new SqlParameter("Field1",field1),
                    new SqlParameter("Field2",field2),
                    new SqlParameter("Field3",field3),
                    new SqlParameter("Field4",field4),
                    new SqlParameter("Mob10",Mob10),
                    new SqlParameter("BirthDayDateM",BirthDayDateM),
                    new SqlParameter("BirthDayDateSH",BirthDayDateSH),
                    new SqlParameter("DateM_1",DateM_1),
                    new SqlParameter("DateSH_1",DateSH_1),
                    new SqlParameter("DateM_2",DateM_2),
                    new SqlParameter("DateSH_2",DateSH_2),
                    new SqlParameter("DateM_3",DateM_3),
                    new SqlParameter("DateSH_3",DateSH_3),
                    new SqlParameter("DateM_4",DateM_4),
                    new SqlParameter("DateSH_4",DateSH_4),
                    new SqlParameter("ZipCode",ZipCode),
                    new SqlParameter("MeliCode",MeliCode),
                    new SqlParameter("Description",Description),


                };
                int ret = db.RunProcedure("sp_PhoneBook_Update",prm,out myID);
                return ret;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return 0;
            }
        }
        /// <summary>
        /// Deletes by ID through sp_PhoneBook_DeleteRow. Like the other writes, it returns
        /// RunProcedure's int, or 0 after a logged failure.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public int DeleteRow(int ID)
        {
            try
            {
                int myID = 0;
                DbObject db = new DbObject();
                SqlParameter[] prm = new SqlParameter[]
                {
                    new SqlParameter("ID",ID),
                };
                int ret = db.RunProcedure("sp_PhoneBook_DeleteRow", prm, out myID);
                return ret;
            }
            catch (Exception ex)
            {
                ex.WebErrorLog("");
                return 0;
            }
        }
    }
}
