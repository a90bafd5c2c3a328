/*
 * Keeps per-URL records of regular-expression strings and related fields through stored
 * procedures, with the URL string as the key for select, update and delete. Insert and update send
 * the same twenty-five parameters, twenty-four strings and the int ReadST, each to its own
 * procedure. Each method builds a new DbObject. Each also catches exceptions, logs them with
 * WebErrorLog and returns an empty DSSMS or 0 in place of the result.
 */
namespace PayamakDAL.DAL
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using PacketParser.Entities;

    /// <summary>
    /// DataObject(true) exposes the class to design-time data source tooling, and each
    /// DataObjectMethod attribute names the operation that method serves.
    /// </summary>
    [DataObject(true)]
    public class _Net_Phone
    {
        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectAll()
        {
            try
            {
                // The result table is named Net_Phone, without the leading underscore of the class
                // name.
                return new DbObject().RunProcedure("sp_Net_Phone_SelectAll", new SqlParameter[0], "Net_Phone");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // An empty DSSMS, not null, is the error result of both select methods.
                return new DSSMS();
            }
        }

        [DataObjectMethod(DataObjectMethodType.Fill)]
        public static DSSMS SelectRow(String URL)
        {
            try
            {
                // URL is the lookup key here, in UpdateRow and in DeleteRow, passed as a string
                // parameter.
                return new DbObject().RunProcedure("sp_Net_Phone_SelectRow", new SqlParameter[] { new SqlParameter("URL", URL) }, "Net_Phone");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DSSMS();
            }
        }

        /// <summary>
        /// Every argument is forwarded unchanged; none is checked or trimmed, so the regex strings
        /// reach the database exactly as given.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static int InsertRow(string URL, string CompanyNameRegex, string FullNameRegex, string NameRegex, string FamilyRegex, string Tel1Regex, string Tel2Regex, string Tel3Regex, string Tel4Regex, string Address1Regex, string Address2Regex, string Content, string EMail, string Ostan, string City, string WorkGroup, string WorkContext, string Mob1Regex, string Mob2Regex, string R1, string R2, string R3, string R4, string R5, int ReadST)
        {
            int ID = 0;
            // Result stays 0 when RunProcedure throws; after the catch logs the error, 0 is what
            // the caller sees.
            int Result = 0;
            try
            { Result = new DbObject().RunProcedure("sp_Net_Phone_Insert", new SqlParameter[] { 
				new SqlParameter ( "URL" , URL) ,
				new SqlParameter ( "CompanyNameRegex" , CompanyNameRegex) ,
				new SqlParameter ( "FullNameRegex" , FullNameRegex) ,
				new SqlParameter ( "NameRegex" , NameRegex) ,
				new SqlParameter ( "FamilyRegex" , FamilyRegex) ,
				new SqlParameter ( "Tel1Regex" , Tel1Regex) ,
				new SqlParameter ( "Tel2Regex" , Tel2Regex) ,
				new SqlParameter ( "Tel3Regex" , Tel3Regex) ,
				new SqlParameter ( "Tel4Regex" , Tel4Regex) ,
				new SqlParameter ( "Address1Regex" , Address1Regex) ,
				new SqlParameter ( "Address2Regex" , Address2Regex) ,
				new SqlParameter ( "Content" , Content) ,
				new SqlParameter ( "EMail" , EMail) ,
				new SqlParameter ( "Ostan" , Ostan) ,
				new SqlParameter ( "City" , City) ,
				new SqlParameter ( "WorkGroup" , WorkGroup) ,
				new SqlParameter ( "WorkContext" , WorkContext) ,
				new SqlParameter ( "Mob1Regex" , Mob1Regex) ,
				new SqlParameter ( "Mob2Regex" , Mob2Regex) ,
				new SqlParameter ( "R1" , R1) ,
				new SqlParameter ( "R2" , R2) ,
				new SqlParameter ( "R3" , R3) ,
				new SqlParameter ( "R4" , R4) ,
				new SqlParameter ( "R5" , R5) ,
				new SqlParameter ( "ReadST" , ReadST) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return Result;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static int UpdateRow(string URL, string CompanyNameRegex, string FullNameRegex, string NameRegex, string FamilyRegex, string Tel1Regex, string Tel2Regex, string Tel3Regex, string Tel4Regex, string Address1Regex, string Address2Regex, string Content, string EMail, string Ostan, string City, string WorkGroup, string WorkContext, string Mob1Regex, string Mob2Regex, string R1, string R2, string R3, string R4, string R5, int ReadST)
        {
            int ID = 0;
            int Result = 0;
            // Sends the same twenty-five parameters as InsertRow in the same order; only the
            // procedure differs, so a field added to one list has to be added to the other too.
            try
            { Result = new DbObject().RunProcedure("sp_Net_Phone_Update", new SqlParameter[] { 
				new SqlParameter ( "URL" , URL) ,
				new SqlParameter ( "CompanyNameRegex" , CompanyNameRegex) ,
				new SqlParameter ( "FullNameRegex" , FullNameRegex) ,
				new SqlParameter ( "NameRegex" , NameRegex) ,
				new SqlParameter ( "FamilyRegex" , FamilyRegex) ,
				new SqlParameter ( "Tel1Regex" , Tel1Regex) ,
				new SqlParameter ( "Tel2Regex" , Tel2Regex) ,
				new SqlParameter ( "Tel3Regex" , Tel3Regex) ,
				new SqlParameter ( "Tel4Regex" , Tel4Regex) ,
				new SqlParameter ( "Address1Regex" , Address1Regex) ,
				new SqlParameter ( "Address2Regex" , Address2Regex) ,
				new SqlParameter ( "Content" , Content) ,
				new SqlParameter ( "EMail" , EMail) ,
				new SqlParameter ( "Ostan" , Ostan) ,
				new SqlParameter ( "City" , City) ,
				new SqlParameter ( "WorkGroup" , WorkGroup) ,
				new SqlParameter ( "WorkContext" , WorkContext) ,
				new SqlParameter ( "Mob1Regex" , Mob1Regex) ,
				new SqlParameter ( "Mob2Regex" , Mob2Regex) ,
				new SqlParameter ( "R1" , R1) ,
				new SqlParameter ( "R2" , R2) ,
				new SqlParameter ( "R3" , R3) ,
				new SqlParameter ( "R4" , R4) ,
				new SqlParameter ( "R5" , R5) ,
				new SqlParameter ( "ReadST" , ReadST) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return Result;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static int DeleteRow(String URL)
        {
            // Only the key URL is sent; the other columns play no part in the delete.
            int ID = 0;
            int Result = 0;
            try
            { Result = new DbObject().RunProcedure("sp_Net_Phone_DeleteRow", new SqlParameter[] { 
				new SqlParameter ( "URL" , URL) , }, out ID);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            // Returns 0 on error, and otherwise whatever RunProcedure yields.
            return Result;
        }
    }
}
