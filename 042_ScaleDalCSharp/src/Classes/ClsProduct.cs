/*
 * Reads and writes scale product records through SQL Server stored procedures: lookup by id, code
 * or Guid, listing all rows, saving, status-flag deletion, code helpers, and conversion of a
 * WebProduct into a scale product. Each public method opens its own SqlConnection from the given
 * connection string and returns a ReturnedSaveFuncInfo wrapper. Exceptions are logged to
 * WebErrorLog and copied into that wrapper rather than thrown. The row readers share the private
 * LoadData(SqlDataReader) to build products. Delete chains Get and Save, and Convert chains the
 * Guid lookup with unit and group lookups that create any missing entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;

namespace ScaleDal_CSharp.Classes
{
/// <summary>
/// ترازو کلاس کالا در 
/// </summary>
public class ClsProduct : BaseScaleProduct
{
    public ClsProduct()
    {

    }

    /// <summary>
    /// Multiplies the stored price by the factor that CLSSettings.GetZaribRial reads through the
    /// same connection string, then rounds to whole units. Math.Round with zero digits uses
    /// banker's rounding, so 1234.56 with a factor of 10 gives 12345.6 and then 12346, while 12.5
    /// with a factor of 1 gives 12.
    /// </summary>
    public decimal GetPriceOnScale(string connectionString)
    {
        return Math.Round(PriceOriginal * CLSSettings.GetZaribRial(connectionString).value, 0);

    }

    /// <summary>
    /// <para>این تابع برای درج اطلاعات کالای فروشگاهی ساخته شده است</para>
    /// </summary>
    /// <param name="prd"></param>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    public static ReturnedSaveFuncInfo Save(ClsProduct prd, string connectionString)
    {
        #region Declare ...

        // Errors are collected in q, so callers must check it; the method never throws to them.
        var q = new ReturnedSaveFuncInfo();
        #endregion
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                cn.Open();
                // Every field of prd is sent, with null strings replaced by empty strings. The
                // Guid goes along with them, so the procedure has what it needs to match an
                // existing row.
                using (var cmd = new SqlCommand("sp_Product_Save_FromScale", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Name", prd.Name ?? "");
                    cmd.Parameters.AddWithValue("Code", prd.Code ?? "");
                    cmd.Parameters.AddWithValue("GroupID", prd.GroupId);
                    cmd.Parameters.AddWithValue("VahedID", prd.VahedId);
                    cmd.Parameters.AddWithValue("ST", prd.St);
                    cmd.Parameters.AddWithValue("Description", prd.Description ?? "");
                    cmd.Parameters.AddWithValue("Price", prd.PriceOriginal);
                    cmd.Parameters.AddWithValue("ISWeight", prd.IsWeight);
                    cmd.Parameters.AddWithValue("BarCode", prd.Barcode ?? "");
                    cmd.Parameters.AddWithValue("Guid", prd.Guid);

                    // The first column of the first row the procedure returns is cast to int and
                    // written back into prd.Id. The caller's object therefore carries the database
                    // Id after a successful save, and Delete relies on this behaviour.
                    prd.Id = (int)cmd.ExecuteScalar();

                    cn.Close();

                }
            }

        }
        catch (OperationCanceledException)
        {
            // Cancellation is recorded through its own error method, apart from the general
            // exception branch below, and it is not logged.
            q.AddErrorTokenIsCancelled();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            q.AddReturnedValue(ex);
        }
        return q;
    }

    /// <summary>
    /// این تابع یک کالا با کد داده شده را بر می گرداند اگر موجود نباشد خالی را بر می گرداند
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    #region Get
    public static ReturnedSaveFuncInfoWithValue<IScaleProduct> Get(string code, string connectionString)
    {
        // Code lookups pass straight through to LoadData(string, string) and return the same
        // wrapper, error and value.
        return LoadData(code, connectionString);
    }

    public static ReturnedSaveFuncInfoWithValue<IScaleProduct> Get(int id, string connectionString)
    {
        // The value starts as a blank ClsProduct. A call with an id of 0 or less, or one whose row
        // is not found, therefore returns an empty product with no error rather than a null value.
        var q = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();

        q.value = new ClsProduct();
        try
        {
            if (id <= 0)
                return q;

            // Only an empty connection string clears the value to null and adds an error. Callers
            // can use this to tell a configuration problem apart from a missing row.
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                q.value = null;
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("sp_Product_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Id", id);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row is read. If the procedure returns several rows, the
                        // rest are ignored.
                        if (dr.Read())
                            q.value = LoadData(dr);
                        dr.Close();

                        cn.Close();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            q.AddReturnedValue(ex);
        }

        return q;
    }
    #endregion

    /// <summary>
    /// این تابع یک کالا را با کد وارد شده ,حذف می کند
    /// </summary>
    /// <param name="id"></param>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    #region Delete
    public static ReturnedSaveFuncInfoWithValue<IScaleProduct> Delete(int id, string connectionString)
    {
        #region Declare ...
        // The value starts as a blank ClsProduct. If Get finds nothing, the caller receives that
        // blank product and any errors Get reported.
        var q = new ReturnedSaveFuncInfoWithValue<IScaleProduct>() { value = new ClsProduct() };

        #endregion



        try
        {
            var x = Get(id, connectionString);
            q.AddReturnedValue(x);
            // Get returns a blank ClsProduct with no error when id is zero or negative or when no
            // row matches, so the Id is checked before Save is called.
            if (!x.HasError && x.value != null && x.value.Id > 0)
            {
                q.value = x.value;
                // A product is deleted by setting its status flag to false and saving it again
                // through Save. The row stays in the table, and the updated product is returned in
                // q.value.
                x.value.St = false;
                q.AddReturnedValue(Save((ClsProduct)x.value, connectionString));
            }

        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            q.AddReturnedValue(ex);
        }

        return q;
    }
    #endregion


    /// <summary>
    /// کلاس با دراختیار داشتن شناسه میجازی ,اطلاعات ان را بر می گرداند
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    #region LoadData

    public static ReturnedSaveFuncInfoWithValue<IScaleProduct> LoadData(string code, string connectionString)
    {
        var q = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();
        try
        {
            // This check runs on a wrapper that was just constructed, before any query is made.
            if (q.value != null)
                return q;
            // The code is checked before the connection string, so a call with both missing
            // reports only the code error.
            if (string.IsNullOrEmpty(code))
            {
                q.AddError("کد انتقال داده شده معتبر نمی باشد " + code);
                return q;
            }
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("sp_Product_SelectRowByCode", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Code", code);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // If no row matches the code, no product is assigned, and the result
                        // carries neither an error nor a value from this method.
                        if (dr.Read())
                            q.value = LoadData(dr);
                        dr.Close();

                        cn.Close();
                    }
                }
            }

        }
        catch (Exception ex)
        {
            // The log entry records the code and whether the connection string was null, but not
            // its contents.
            q.AddReturnedValue(ex); WebErrorLog.ErrorLogInstance.StartLog(ex, "this is from scale//code:" + code + "//connectionString:" + (connectionString == null ? "Null!!" : "Set"));
        }
        return q;
    }
    #endregion

    /// <summary>
    /// این تابع همه مشخصات کالا های فعال را برمی گرداند
    /// </summary>
    /// <returns></returns>
    #region GetAll
    public static ReturnedSaveFuncInfoWithValue<List<IScaleProduct>> GetAll(string connectionString)
    {
        // Returns every row that sp_Product_SelectAll gives back; the procedure decides which
        // products count as active.
        var q = new ReturnedSaveFuncInfoWithValue<List<IScaleProduct>>();
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Product_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // The list is created on the first row. When no rows come back, this
                            // method never assigns q.value, so callers must handle the case where
                            // no list is present.
                            if (q.value == null)
                                q.value = new List<IScaleProduct>();

                            // Each row goes through LoadData(SqlDataReader), which logs a failed
                            // row and still returns a partly filled product. Such a product is
                            // added to the list without any error being reported in q.
                            var zw = LoadData(dr);
                            q.value.Add(zw);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
        return q;
    }

    #endregion

    /// <summary>
    /// <para>این تابع اطلاعات کالایی که گایید داده شده را بر می گرداند</para>
    /// <para>در صورت عدم وجود خالی بر می گرداند</para>
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    #region LoadData

    public static ReturnedSaveFuncInfoWithValue<IScaleProduct> LoadData(Guid guid, string connectionString)
    {
        var q = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();
        // An empty Guid returns straight away, outside the try block, with no error and no value.
        // Convert has already rejected empty Guids before it calls this method.
        if (guid == Guid.Empty)
            return q;
        try
        {
            if (q.value != null)
                return q;

            if (string.IsNullOrEmpty(connectionString))
            {
                // Unlike the other lookups, this one also writes a missing connection string to
                // the error log, on top of adding the error to q.
                WebErrorLog.ErrorLogInstance.StartLog("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("sp_Product_SelectRowByGuid", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@guid", guid);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // A missing Guid leaves the value unassigned with no error, so callers see
                        // the product only when a row exists.
                        if (dr.Read())
                            q.value = LoadData(dr);

                        cn.Close();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex); WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("This is from Scale//Guid:{0}//ConnectionString:{1}", guid, connectionString == null ? "Null!!!!" : "Set"));
        }
        return q;
    }
    #endregion

    /// <summary>
    /// <para>این تابع دیتا را از کوئری می خواند</para>
    /// </summary>
    /// <param name="dr"></param>
    /// <returns></returns>
    #region LoadData
    static ClsProduct LoadData(SqlDataReader dr)
    {
        // The product is built one column at a time. Columns holding DBNull keep the defaults of a
        // new ClsProduct.
        var q = new ClsProduct();
        try
        {
            // A closed reader returns an empty product, and no column is read.
            if (dr.IsClosed)
                return q;

            if (dr["Name"] != DBNull.Value)
                q.Name = dr["Name"].ToString();
            if (dr["Code"] != DBNull.Value)
                q.Code = dr["Code"].ToString();
            if (dr["GroupID"] != DBNull.Value)
                q.GroupId = Utilities.ParseToShort(dr["GroupID"].ToString());
            if (dr["VahedID"] != DBNull.Value)
                q.VahedId = Utilities.ParseToShort(dr["VahedID"].ToString());
            if (dr["IsWeight"] != DBNull.Value)
                q.IsWeight = (bool)dr["IsWeight"];
            if (dr["ST"] != DBNull.Value)
                q.St = (bool)dr["ST"];
            if (dr["Description"] != DBNull.Value)
                q.Description = dr["Description"].ToString();
            if (dr["Price"] != DBNull.Value)
                q.PriceOriginal = Utilities.ParseToDecimal(dr["Price"].ToString());
            if (dr["Barcode"] != DBNull.Value)
                q.Barcode = dr["Barcode"].ToString();

            // Guid and Id are read without a DBNull check. A null or badly formatted value throws,
            // and the catch below handles it.
            q.Guid = Guid.Parse(dr["Guid"].ToString());
            q.Id = Utilities.ParseToInt(dr["Id"].ToString());

            // A product that lacks a valid Guid or a positive Id is treated as a failed read. The
            // exception is thrown only so that it can be logged.
            if (q.Guid == Guid.Empty)
                throw new Exception("Guid is empty!!");

            if (q.Id <= 0)
                throw new Exception("Id is <=0");
        }
        catch (Exception ex)
        {
            // The exception is logged and then swallowed. The caller receives whatever fields were
            // filled before the failure, and the wrappers of the public methods show no error.
            WebErrorLog.ErrorLogInstance.StartLog(ex, "this is from Scale//dr//");
        }
        return q;
    }
    #endregion

    #region TestUniqueCode

    /// <summary>
    /// این تابع بررسی می کند که کد داده شده قبلا در جدول موجود نباشد
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public ReturnedSaveFuncInfo TestUniqueCode(string code, string connectionString)
    {
        #region Declare ...
        // An instance method that reads nothing from the instance; only the code argument and
        // connection string are used.
        var q = new ReturnedSaveFuncInfo();
        #endregion
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Product_TestCode", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Code", code);
                    cn.Open();
                    // The code is the only parameter sent; a null scalar from the procedure is
                    // reported as an error.
                    if (cmd.ExecuteScalar() == null)
                        q.AddError("داده ای برای نمایش وجود ندارد");
                    cn.Close();
                }
            }

        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
        return q;
    }
    #endregion

    #region NextCode
    /// <summary>
    /// Builds the next product code as a string from the number that sp_Product_NextCode returns.
    /// </summary>
    public static ReturnedSaveFuncInfoWithValue<string> NextCode(string connectionString)
    {
        #region Declare ...
        var q = new ReturnedSaveFuncInfoWithValue<string>();
        #endregion
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Product_NextCode", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cn.Open();
                    // The scalar must come back as an int; it is increased by one and formatted.
                    // For example, a result of 57 gives the code "58".
                    q.value = ((int)cmd.ExecuteScalar() + 1).ToString();
                    cn.Close();
                }
            }

        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
        return q;
    }


    #endregion
    #region Get Id By Name
    /// <summary>
    /// این تابع همدیگر با کد مربوط به گروهی مشخصی را بر می گرداند در صورتی که وجود نداشته باشد 0 را بر می گرداند
    /// </summary>
    /// <param name="name"></param>
    /// <param name="id"></param>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    public static ReturnedSaveFuncInfoWithValue<int> GetIdByName(string name, int id, string connectionString)
    {
        #region Declare ...
        // The int in q.value stays at its default unless the procedure returns a value.
        var q = new ReturnedSaveFuncInfoWithValue<int>();
        #endregion
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Product_SelectIdByName", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // The name and the id are both sent as parameters. How the id narrows the
                    // match is up to the procedure.
                    cmd.Parameters.AddWithValue("@Name", name);
                    cmd.Parameters.AddWithValue("@ID", id);
                    cn.Open();
                    // The scalar must be an int. A null or differently typed result throws, and
                    // the catch below records it.
                    q.value = (int)cmd.ExecuteScalar();
                    cn.Close();
                }
            }

        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
        return q;
    }


    /// <summary>
    /// این تابع شناسه کالا را با کد داده شده بر می گرداند
    /// </summary>
    /// <param name="code"></param>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    public static ReturnedSaveFuncInfoWithValue<short> GetIdbyCode(string code, string connectionString)
    {
        #region Declare ...
        var q = new ReturnedSaveFuncInfoWithValue<short>();
        #endregion
        try
        {

            // The code is normalised with Text.FixString and trimmed before validation, so the
            // emptiness check and the query both use the cleaned value.
            code = Text.FixString(code).Trim();

            if (string.IsNullOrEmpty(code))
            {
                q.AddError("کد انتقال داده شده معتبر نمی باشد " + code);
                return q;
            }
            if (string.IsNullOrEmpty(connectionString))
            {
                q.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                return q;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Product_SelectIdByCode", cn) { CommandType = CommandType.StoredProcedure })
                {
                    // This multiplies whatever timeout the command already has by 30. With the
                    // default SqlCommand timeout of 30 seconds, that comes to 900 seconds.
                    cmd.CommandTimeout *= 30;
                    cmd.Parameters.AddWithValue("@Code", code);
                    cn.Open();
                    // The cast to short requires the procedure to return a smallint. Any other
                    // type makes the cast fail, and the error ends up in q.
                    q.value = (short)cmd.ExecuteScalar();

                    cn.Close();
                }
            }

        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex);
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
        return q;
    }
    #endregion

    #region Convert
    /// <summary>
    /// این تابع یک کالای وب را به کالای ترازو تبدیل می کند
    /// </summary>
    /// <param name="prd"></param>
    /// <param name="defultPriceType"></param>
    /// <param name="connectionString"></param>
    /// <returns></returns>
    public static ReturnedSaveFuncInfoWithValue<ClsProduct> Convert(WebProduct prd, EnPriceType defultPriceType, string connectionString)
    {
        // i records how far the conversion got. It is written to the log with any exception, to
        // show which step failed.
        int i = 0;
        #region Declare ...
        var q = new ReturnedSaveFuncInfoWithValue<ClsProduct>();
        #endregion
        try
        {
            #region Check
            // A null product or an empty Guid is rejected before any database work. The message
            // includes the name and Guid when they are available.
            if (prd == null || prd.Guid == Guid.Empty)
            {
                q.AddError(string.Format("کالای ارسال شده معتبر نمی باشد ({0}) ({1})", prd?.Name ?? "", prd?.Guid));
                WebErrorLog.ErrorLogInstance.StartLog("Prd is null or prdGuid is empty");
                return q;
            }
            #endregion
            i = 0;
            #region Check reteiving data

            // The existing scale product is looked up by Guid. Only the error state of this lookup
            // decides whether the conversion continues.
            var prdScREF = LoadData(prd.Guid, connectionString);
            if (prdScREF.HasError)
            {
                q.AddReturnedValue(prdScREF);
                return q;
            }
            i = 1;

            #endregion

            #region ClsPrd
            // The returned product always starts new, and its fields are copied from the web
            // product. The web product's IdProduct serves as both the scale Code and the barcode
            // source.
            if (q.value == null)
                q.value = new ClsProduct();
            q.value.Name = prd.Name;
            i = 2;
            q.value.Guid = prd.Guid;
            i = 3;
            q.value.Code = prd.IdProduct;
            i = 4;
            q.value.Id = prd.Id;
            i = 5;
            q.value.St = prd.Status;
            i = 6;
            q.value.Description = prd.Description;
            i = 7;
            if (!string.IsNullOrEmpty(prd.IdProduct))
            {
                i = 8;
                // IdProduct values longer than 13 characters are cut to 13 characters starting at
                // index 1, so the first character is skipped. For example, "ABCDEFGHIJKLMNO"
                // becomes "BCDEFGHIJKLMN". Shorter values are copied as they are.
                q.value.Barcode = prd.IdProduct.Length > 13 ? prd.IdProduct.Substring(1, 13) : prd.IdProduct;
            }
            #endregion

            i = 9;
            #region Vahed
            // The unit is found by its name. A lookup error stops the conversion, and that error
            // is passed back through q.
            var vahedSc = ClsScalePrdVahed.LoadData(prd.VahedName, connectionString);
            if (vahedSc.HasError)
            {
                q.AddReturnedValue(vahedSc);
                return q;
            }
            i = 10;
            q.value.VahedId = vahedSc.value?.Id ?? 0;
            i = 11;
            // If no unit with a positive Id exists, a unit named with the normalised unit name is
            // marked active and saved. Its Id is then read back from the same object after Save.
            if (q.value.VahedId <= 0)
            {
                if (vahedSc.value == null)
                    vahedSc.value = new ClsScalePrdVahed();
                i = 12;
                vahedSc.value.Name = Text.FixString(prd.VahedName);
                vahedSc.value.Status = true;
                i = 13;
                var obj = ClsScalePrdVahed.Save(vahedSc.value, connectionString);
                if (obj.HasError)
                {
                    q.AddReturnedValue(obj);
                    return q;
                }
                i = 14;
                q.value.VahedId = vahedSc.value.Id;
                i = 15;
            }
            i = 16;
            // The product counts as weighed when its normalised unit name contains the normalised
            // word for kilo or gram. Both sides go through FixString, so different character forms
            // of the words still match.
            if (Text.FixString(prd.VahedName).Contains(Text.FixString("کیلو")) || Text.FixString(prd.VahedName).Contains(Text.FixString("گرم")))
            {
                i = 17;
                q.value.IsWeight = true;
            }
            else
            {
                i = 18;
                q.value.IsWeight = false;
            }
            i = 19;

            // The price level chosen picks which web sell price becomes the original price. sell1
            // and any value without its own case fall to the default, which is Sell1.
            switch (defultPriceType)
            {
                case EnPriceType.sell2:
                    i = 20;
                    q.value.PriceOriginal = prd.Sell2;
                    break;
                case EnPriceType.sell3:
                    i = 21;
                    q.value.PriceOriginal = prd.Sell3;
                    break;
                case EnPriceType.sell4:
                    i = 22;
                    q.value.PriceOriginal = prd.Sell4;
                    break;
                case EnPriceType.sell5:
                    i = 23;
                    q.value.PriceOriginal = prd.Sell5;
                    break;
                case EnPriceType.sell6:
                    i = 24;
                    q.value.PriceOriginal = prd.Sell6;
                    break;
                case EnPriceType.sell7:
                    i = 25;
                    q.value.PriceOriginal = prd.Sell7;
                    break;
                case EnPriceType.sell8:
                    i = 26;
                    q.value.PriceOriginal = prd.Sell8;
                    break;
                default:
                    i = 27;
                    q.value.PriceOriginal = prd.Sell1;
                    break;
            }
            #endregion

            #region Group
            i = 28;
            // The group is resolved by name in the same way as the unit: a lookup error stops the
            // conversion, and a group that is missing or lacks a positive Id is created.
            var grpSc = ClsPrdGroup.LoadData(prd.GroupName, connectionString);
            if (grpSc.HasError)
            {
                q.AddReturnedValue(grpSc);
                return q;
            }
            // The progress values reuse 10 to 15 from the unit section, so a logged value in that
            // range can refer to either the unit step or the group step.
            i = 10;
            q.value.GroupId = grpSc.value?.Id ?? 0;
            i = 11;
            if (q.value.GroupId <= 0)
            {
                if (grpSc.value == null)
                    grpSc.value = new ClsPrdGroup();
                i = 12;
                grpSc.value.Name = Text.FixString(prd.GroupName);
                // A newly created group is saved as active. Its Id is then read from the object
                // that ClsPrdGroup.Save received.
                grpSc.value.St = true;
                i = 13;
                var obj = ClsPrdGroup.Save(grpSc.value, connectionString);
                if (obj.HasError)
                {
                    q.AddReturnedValue(obj);
                    return q;
                }
                i = 14;
                q.value.GroupId = grpSc.value.Id;
                i = 15;
            }
            #endregion
        }
        catch (Exception ex)
        {
            q.AddReturnedValue(ex);
            // The exception is logged with the last step reached. The product built up to that
            // point stays in q.value alongside the error.
            WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + i);
        }
        return q;
    }
    #endregion
}
}
