/*
 * Maps one scale sale record between SQL Server rows and the fields inherited from
 * BaseDibalSaleItem. LoadData builds an instance from the reader's current row by unboxing each
 * column to an exact type. Save sends every field to the sp_dibalsale_upsert stored procedure. For
 * a record whose Id is 0, Save stores the scalar the procedure returns as the new Id. Save records
 * failures in a ReturnedSaveFuncInfo and logs them with Serilog instead of throwing, while
 * LoadData lets cast errors propagate to its caller.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser;
using Serilog;
using PacketParser.Entities;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Sale item that adds the database key to the parsed scale sale fields of its base class.
    /// </summary>
    public class ClsDibalSale : BaseDibalSaleItem
    {


        public ClsDibalSale()
        {
        }

        /// <summary>
        /// Database key of the sale row; 0 means the record has not been stored yet, and Save uses
        /// that to decide whether to read back a new key.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Fills a new instance from the row the reader is already positioned on, so the caller
        /// must have called Read first. Each cast is an unboxing cast, so the column's SQL type
        /// must match exactly (real for float, smallint for short, float for double). A DBNull or a
        /// mismatched type throws InvalidCastException, which is not caught here.
        /// </summary>
        public static ClsDibalSale LoadData(SqlDataReader dr)
        {
            ClsDibalSale dibalSale = new ClsDibalSale();
            dibalSale.Id = (int)dr["Id"];
            dibalSale.Raw = dr["Raw"].ToString();
            dibalSale.Date = (DateTime)dr["Date"];
            dibalSale.RawDate = dr["RawDate"].ToString();
            dibalSale.RawTime = dr["RawTime"].ToString();
            dibalSale.Parsed = (bool)dr["Parsed"];
            dibalSale.Amount1 = (double)dr["Amount1"];
            dibalSale.Amount2 = (double)dr["Amount2"];
            // The sign columns are stored as int and cast to the Sign enum, so any integer is
            // accepted even if it is not a defined Sign member.
            dibalSale.AmountSign1 = (Sign)(int)dr["AmountSign1"];
            dibalSale.AmountSign2 = (Sign)(int)dr["AmountSign2"];
            dibalSale.Price1 = (float)dr["Price1"];
            dibalSale.Price2 = (float)dr["Price2"];
            dibalSale.VatType1 = (short)dr["VatType1"];
            dibalSale.VatType2 = (short)dr["VatType2"];
            dibalSale.Weight1 = (float)dr["Weight1"];
            dibalSale.Weight2 = (float)dr["Weight2"];
            dibalSale.Code1 = (int)dr["Code1"];
            dibalSale.Code2 = (int)dr["Code2"];
            dibalSale.Discount1 = (short)dr["Discount1"];
            dibalSale.Discount2 = (short)dr["Discount2"];
            dibalSale.OperationType1 = (short)dr["OperationType1"];
            dibalSale.OperationType2 = (short)dr["OperationType2"];
            dibalSale.AnimalLink1 = (short)dr["AnimalLink1"];
            dibalSale.AnimalLink2 = (short)dr["AnimalLink2"];
            dibalSale.AnimalNumber1 = (short)dr["AnimalNumber1"];
            dibalSale.AnimalNumber2 = (short)dr["AnimalNumber2"];
            dibalSale.ClientKey = (int)dr["ClientKey"];
            // FactorNo is a smallint column, so it must be unboxed to short before widening to
            // int; unboxing straight to int would throw.
            dibalSale.FactorNo = (int)(short)dr["FactorNo"];
            dibalSale.TotalSum = (int)dr["TotalSum"];
            dibalSale.TotalSumSign = (Sign)(int)dr["TotalSumSign"];
            dibalSale.TotalDiscount = (short)dr["TotalDiscount"];
            dibalSale.Rounding = (short)dr["Rounding"];
            // RoundingSign is also read as smallint, then widened to int and converted to Sign.
            dibalSale.RoundingSign = (Sign)(int)(short)dr["RoundingSign"];
            dibalSale.SectionMessageNo = (short)dr["SectionMessageNo"];
            dibalSale.SectionNo = (short)dr["SectionNo"];
            dibalSale.Seller = (int)dr["Seller"];
            // Parsed ends up holding the IsRead column, replacing the value read from the Parsed
            // column above.
            dibalSale.Parsed = (bool)dr["IsRead"];
            // Key2 is converted to char, so the column value must be a single character.
            dibalSale.Key2 = Convert.ToChar(dr["Key2"]);
            dibalSale.Key = dr["Key"].ToString();
            dibalSale.Group = (short)dr["Group"];
            return dibalSale;
        }



        /// <summary>
        /// Writes the sale through the upsert procedure and may assign dibalSale.Id in place.
        /// Callers must inspect the returned info, because errors are not thrown.
        /// </summary>
        public static ReturnedSaveFuncInfo Save(ClsDibalSale dibalSale, string connectionString)
        {
            ReturnedSaveFuncInfo returnedInfo = new ReturnedSaveFuncInfo();
            try
            {

                // An empty or null connection string returns an error before any database work is
                // attempted.
                if (string.IsNullOrEmpty(connectionString))
                {
                    returnedInfo.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return returnedInfo;
                }
                if (returnedInfo.HasError)
                {
                    return returnedInfo;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_dibalsale_upsert", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        // Id is passed as is, so a new record sends 0 here.
                        cmd.Parameters.AddWithValue("@id", dibalSale.Id);
                        cmd.Parameters.AddWithValue("@Amount1", dibalSale.Amount1);
                        cmd.Parameters.AddWithValue("@Amount2", dibalSale.Amount2);
                        cmd.Parameters.AddWithValue("@Price1", dibalSale.Price1);
                        cmd.Parameters.AddWithValue("@Price2", dibalSale.Price2);
                        cmd.Parameters.AddWithValue("@Code1", dibalSale.Code1);
                        cmd.Parameters.AddWithValue("@Code2", dibalSale.Code2);
                        cmd.Parameters.AddWithValue("@Discount1", dibalSale.Discount1);
                        cmd.Parameters.AddWithValue("@Discount2", dibalSale.Discount2);
                        cmd.Parameters.AddWithValue("@AmountSign1", dibalSale.AmountSign1);
                        cmd.Parameters.AddWithValue("@AmountSign2", dibalSale.AmountSign2);
                        cmd.Parameters.AddWithValue("@AnimalLink1", dibalSale.AnimalLink1);
                        cmd.Parameters.AddWithValue("@AnimalLink2", dibalSale.AnimalLink2);
                        cmd.Parameters.AddWithValue("@AnimalNumber1", dibalSale.AnimalNumber1);
                        cmd.Parameters.AddWithValue("@AnimalNumber2", dibalSale.AnimalNumber2);
                        cmd.Parameters.AddWithValue("@ClientKey", dibalSale.ClientKey);
                        cmd.Parameters.AddWithValue("@Date", dibalSale.Date);
                        cmd.Parameters.AddWithValue("@FactorNo", dibalSale.FactorNo);
                        cmd.Parameters.AddWithValue("@OperationType1", dibalSale.OperationType1);
                        cmd.Parameters.AddWithValue("@OperationType2", dibalSale.OperationType2);
                        cmd.Parameters.AddWithValue("@Parsed", dibalSale.Parsed);
                        cmd.Parameters.AddWithValue("@Raw", dibalSale.Raw);
                        cmd.Parameters.AddWithValue("@RawDate", dibalSale.RawDate);
                        cmd.Parameters.AddWithValue("@RawTime", dibalSale.RawTime);
                        cmd.Parameters.AddWithValue("@Rounding", dibalSale.Rounding);
                        cmd.Parameters.AddWithValue("@RoundingSign", dibalSale.RoundingSign);
                        cmd.Parameters.AddWithValue("@SectionMessageNo", dibalSale.SectionMessageNo);
                        cmd.Parameters.AddWithValue("@SectionNo", dibalSale.SectionNo);
                        cmd.Parameters.AddWithValue("@Seller", dibalSale.Seller);
                        cmd.Parameters.AddWithValue("@TotalDiscount", dibalSale.TotalDiscount);
                        cmd.Parameters.AddWithValue("@TotalSum", dibalSale.TotalSum);
                        cmd.Parameters.AddWithValue("@TotalSumSign", dibalSale.TotalSumSign);
                        cmd.Parameters.AddWithValue("@VatType1", dibalSale.VatType1);
                        cmd.Parameters.AddWithValue("@VatType2", dibalSale.VatType2);
                        cmd.Parameters.AddWithValue("@Weight1", dibalSale.Weight1);
                        cmd.Parameters.AddWithValue("@Weight2", dibalSale.Weight2);
                        // Key2 is sent as a one-character string, which is the form LoadData reads
                        // back with Convert.ToChar.
                        cmd.Parameters.AddWithValue("@Key2", dibalSale.Key2.ToString());
                        cmd.Parameters.AddWithValue("@Key", dibalSale.Key);
                        cmd.Parameters.AddWithValue("@Group", dibalSale.Group);

                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();

                        // Only new records read a result. The scalar is turned into text and
                        // parsed with 0 as the fallback, so a returned 57 sets Id to 57. A null
                        // scalar makes ToString throw, which the catch below records.
                        if (dibalSale.Id == 0)
                            dibalSale.Id = Utilities.ParseToInt(cmd.ExecuteScalar().ToString(),0);
                        else
                            cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any SQL or conversion exception is added to the returned info and logged, and
                // the method still returns normally.
                returnedInfo.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return returnedInfo;
        }
    }
}
