/*
 * Loads, builds and forwards scale product records held in SQL Server. GetAsync reads one
 * DibalItem row into a DibalProduct through ProductRead. SaveAsync turns a PluWritableMemory into
 * a DibalProduct with DibalProductMapper, looks up the product's Id in the scale database, and
 * then calls SendAsync, which hands the fields to the sp_Dibal_Product_Save stored procedure. Read
 * failures are logged and rethrown. The save path logs failures and records them in a returned
 * ReturnedSaveFuncInfo instead of throwing, except for cancellation, which is rethrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
namespace ScaleDal.Dibal.ObdaTix
{
    /// <summary>
    /// Product record whose properties mirror DibalItem columns; some properties take their value
    /// from a column with a different name, as ProductRead shows.
    /// </summary>
    public class DibalProduct
    {
        public int ID { get; set; }
        public int PluDesc { get; set; }
        public string BarCode { get; set; }
        public string ProductName { get; set; }
        public byte Section { get; set; }
        public byte Units { get; set; }
        public double Price { get; set; }
        public bool NewArrival { get; set; }
        public string ItemCode { get; set; }
        public string F1F2 { get; set; }
        public string LFMT { get; set; }
        public string BCDF { get; set; }
        public int UBCD { get; set; }
        public double VATNO { get; set; }
        public double TARE { get; set; }
        public byte ExpireDate { get; set; }
        public bool SaleTime { get; set; }
        public bool PackDay { get; set; }
        public bool PackTime { get; set; }
        public bool SaleDay { get; set; }
        public string Txt01 { get; set; }
        public string Txt02 { get; set; }
        public string Txt03 { get; set; }
        public string Txt04 { get; set; }
        public string Txt05 { get; set; }
        public string Txt06 { get; set; }
        public string Txt07 { get; set; }
        public string Txt08 { get; set; }
        public string Txt09 { get; set; }
        public string Txt10 { get; set; }

        /// <summary>
        /// Returns the row whose ID equals prdId, or null when no row matches; only the first row
        /// read is mapped.
        /// </summary>
        public static async Task<DibalProduct> GetAsync(string connectionstring, long prdId)
        {
            try
            {
                DibalProduct dp = null;
                using (SqlConnection cn = new SqlConnection(connectionstring))
                {
                    string sql = "Select * from DibalItem where ID=@ID";
                    using (SqlCommand cmd = new SqlCommand(sql, cn))
                    {
                        // AddWithValue infers the SQL type from the argument, so the long id is
                        // sent as bigint.
                        cmd.Parameters.AddWithValue("@ID", prdId);
                        await cn.OpenAsync();
                        using (var cd = await cmd.ExecuteReaderAsync())
                        {
                            if (await cd.ReadAsync())
                            {
                                dp = ProductRead(cd);
                            }
                        }
                        cn.Close();
                    }
                }
                return dp;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies the reader's current row into a new DibalProduct column by column; a NULL column
        /// leaves the property at its default (0, false or null). Each non-string column is unboxed
        /// with a direct cast, so its SQL type must match exactly, for example int for PluDesc,
        /// tinyint for Section, float for Price and bit for NewArrival. A mismatch throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private static DibalProduct ProductRead(SqlDataReader cd)
        {
            try
            {
                DibalProduct p = new DibalProduct();
                if (cd["ID"] != DBNull.Value)
                {
                    p.ID = (int)cd["ID"];
                }
                if (cd["PluDesc"] != DBNull.Value)
                {
                    p.PluDesc = (int)cd["PluDesc"];
                }
                // The Code column holds the barcode and the Desc column the product name.
                if (cd["Code"] != DBNull.Value)
                {
                    p.BarCode = cd["Code"].ToString();
                }
                if (cd["Desc"] != DBNull.Value)
                {
                    p.ProductName = cd["Desc"].ToString();
                }
                if (cd["Section"] != DBNull.Value)
                {
                    p.Section = (byte)cd["Section"];
                }
                if (cd["Units"] != DBNull.Value)
                {
                    p.Units = (byte)cd["Units"];
                }
                if (cd["Price"] != DBNull.Value)
                {
                    p.Price = (double)cd["Price"];
                }
                if (cd["NewArrival"] != DBNull.Value)
                {
                    p.NewArrival = (bool)cd["NewArrival"];
                }
                if (cd["ItemCode"] != DBNull.Value)
                {
                    p.ItemCode = cd["ItemCode"].ToString();
                }
                if (cd["F1F2"] != DBNull.Value)
                {
                    p.F1F2 = cd["F1F2"].ToString();
                }
                if (cd["LFMT"] != DBNull.Value)
                {
                    p.LFMT = cd["LFMT"].ToString();
                }
                if (cd["BCDF"] != DBNull.Value)
                {
                    p.BCDF = cd["BCDF"].ToString();
                }
                if (cd["UBCD"] != DBNull.Value)
                {
                    p.UBCD = (int)cd["UBCD"];
                }
                if (cd["VATNO"] != DBNull.Value)
                {
                    p.VATNO = (double)cd["VATNO"];
                }
                if (cd["TARE"] != DBNull.Value)
                {
                    p.TARE = (double)cd["TARE"];
                }
                if (cd["ExpireDate"] != DBNull.Value)
                {
                    p.ExpireDate = (byte)cd["ExpireDate"];
                }
                if (cd["SaleDay"] != DBNull.Value)
                {
                    p.SaleDay = (bool)cd["SaleDay"];
                }
                if (cd["SaleTime"] != DBNull.Value)
                {
                    p.SaleTime = (bool)cd["SaleTime"];
                }
                if (cd["PackDay"] != DBNull.Value)
                {
                    p.PackDay = (bool)cd["PackDay"];
                }
                if (cd["PackTime"] != DBNull.Value)
                {
                    p.PackTime = (bool)cd["PackTime"];
                }
                if (cd["Txt01"] != DBNull.Value)
                {
                    p.Txt01 = cd["Txt01"].ToString();
                }
                if (cd["Txt02"] != DBNull.Value)
                {
                    p.Txt02 = cd["Txt02"].ToString();
                }
                if (cd["Txt03"] != DBNull.Value)
                {
                    p.Txt03 = cd["Txt03"].ToString();
                }
                if (cd["Txt04"] != DBNull.Value)
                {
                    p.Txt04 = cd["Txt04"].ToString();
                }
                if (cd["Txt05"] != DBNull.Value)
                {
                    p.Txt05 = cd["Txt05"].ToString();
                }
                if (cd["Txt06"] != DBNull.Value)
                {
                    p.Txt06 = cd["Txt06"].ToString();
                }
                if (cd["Txt07"] != DBNull.Value)
                {
                    p.Txt07 = cd["Txt07"].ToString();
                }
                if (cd["Txt08"] != DBNull.Value)
                {
                    p.Txt08 = cd["Txt08"].ToString();
                }
                if (cd["Txt09"] != DBNull.Value)
                {
                    p.Txt09 = cd["Txt09"].ToString();
                }
                if (cd["Txt10"] != DBNull.Value)
                {
                    p.Txt10 = cd["Txt10"].ToString();
                }
                return p;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Sends this product to sp_Dibal_Product_Save for the given scale IP and memory number,
        /// tied to productId. Any failure, including a connection error, is logged and added to the
        /// returned info rather than thrown, so callers must inspect the result.
        /// </summary>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SendAsync(string connectionstring, string ip, int memoryNo, int productId)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionstring))
                    using (SqlCommand cmd = new SqlCommand("sp_Dibal_Product_Save", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ProductId", productId);
                        cmd.Parameters.AddWithValue("@ScaleIp", ip);
                        cmd.Parameters.AddWithValue("@MemoryNo", memoryNo);
                        // Null name and barcode are sent as empty strings, because ADO.NET does
                        // not send a parameter whose value is null and SQL Server then reports it
                        // as missing.
                        cmd.Parameters.AddWithValue("@ProductName", ProductName ?? "");
                        cmd.Parameters.AddWithValue("@BarCode", BarCode ?? "");
                        // PluDesc goes out as @ProductCode, while the database Id passed in goes
                        // as @ProductId.
                        cmd.Parameters.AddWithValue("@ProductCode", PluDesc);
                        cmd.Parameters.AddWithValue("@Unit", Units);
                        cmd.Parameters.AddWithValue("@Price", Price);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
            }
            catch (Exception exc)
            {
                ret.AddReturnedValue(exc);
                Log.Error(exc, "");
            }
            return ret;
        }

        /// <summary>
        /// Full save path for one PLU: map the item to a new DibalProduct, find its Id in the scale
        /// database by ProductCode, then send it to the Dibal database. Cancellation propagates as
        /// an exception, and every other failure is logged and recorded in the returned info.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string dibalConnectionstring, string scaleConString, PluWritableMemory item, string ip, int memoryNo, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null destination makes the mapper create a fresh DibalProduct; the empty
                // strings fill contextGuid and tranName.
                var me = await DibalProductMapper.Instance.MapAsync("", item, null, "", token);
                var productRes = ScaleDal_CSharp.Classes.ClsProduct.LoadData(item.ProductCode, scaleConString);
                // The lookup result is checked before productRes.value.Id is read below; any
                // exception raised here is logged and recorded by the general catch.
                productRes.throwExceptionIfError();
                // SendAsync does not throw on database errors, so its failures reach the caller
                // only through the info merged here.
                ret.AddReturnedValue(await me.SendAsync(dibalConnectionstring, ip, memoryNo, productRes.value.Id));
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that a cancellation is not turned into a recorded error.
                throw;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }
    }

    /// <summary>
    /// Stateless converter from PluWritableMemory to DibalProduct, shared through Instance.
    /// </summary>
    public class DibalProductMapper : IItemAsyncMapper<PluWritableMemory, DibalProduct>
    {
        public Task<DibalProduct> MapAsync(string contextGuid, PluWritableMemory source, DibalProduct destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result rather than an exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // When a destination is supplied, it is filled in place, and only the five mapped
                // properties change.
                if (destination == null)
                    destination = new DibalProduct();
                destination.ProductName = source.Name;
                destination.Price = source.Price;
                // ProductCode is converted through its string form with ParseToInt, with 0 given
                // as the second argument.
                destination.PluDesc = PacketParser.Utilities.ParseToInt(source.ProductCode.ToString(), 0);
                destination.BarCode = source.Barcode;
                // Example: a WeightingProduct gets Units 0, while any other EntityType value gets
                // 1.
                if (source.Type == PluWritableMemory.EntityType.WeightingProduct)
                {
                    destination.Units = 0;
                }
                else
                {
                    destination.Units = 1;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Passes this mapper to the MapListAsync extension on source, which produces the mapped
        /// list.
        /// </summary>
        public Task<List<DibalProduct>> MapListAsync(string contextGuid, IEnumerable<PluWritableMemory> source, List<DibalProduct> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Single shared instance; the private setter keeps outside code from replacing it.
        /// </summary>
        public static DibalProductMapper Instance { get; private set; } = new DibalProductMapper();
    }
}
