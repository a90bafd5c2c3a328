/*
 * Reads order data from the database through stored procedures and maps each result row onto
 * report and view models. It also runs two updates, either as a plain statement or through a
 * stored procedure. Each public method gets a context from the inherited dbContext holder, keyed
 * by tranName. When tranName is empty, the method disposes that context itself. When tranName is
 * given, the context is left open for the caller's transaction. Reader methods pass each row to a
 * private loader. LoadDataAsync also makes further per-row lookups for the customer account and
 * the marketer names. Failures are logged; readers rethrow them, while updaters return them in
 * ReturnedSaveFuncInfo.
 */
using JallaLio.Model;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System.Data;
using System.Data.Common;
using EntityCache.Business;
using EntityCache.Business.Accounting;

namespace JallaLio.Persistence.Repositories
{
    internal partial class OrderPersistenceRepository : OrderPersistenceRepositoryBase
    {
        /// <summary>
        /// Passes the context holder to the base class, which supplies the dbContext and
        /// ContextGuid members used by every method below.
        /// </summary>
        public OrderPersistenceRepository(ContextHolder context) :
            base(context)
        {

        }

        /// <summary>
        /// Returns one OrderReportBusiness per row of sp_Customer_LastTransaction, optionally
        /// filtered by factorType. Each row is built by LoadDataAsync, which awaits extra lookups,
        /// so the cost grows with the number of rows.
        /// </summary>
        public async override Task<IEnumerable<OrderReportBusiness>> GetAllCustomerLastTransactionAsync(Document? factorType, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block. A failure here reaches the caller
            // without being logged and without the finally block running.
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            try
            {
                List<OrderReportBusiness> list = new List<OrderReportBusiness>();

                // Stays null when factorType is null, so the procedure is called with no arguments
                // and its own default for @factorType applies.
                List<SqlParameter> parameters = null;
                if (factorType != null)
                {
                    // The Document value is sent as a short, so the procedure parameter must
                    // accept a smallint-sized value.
                    parameters = new List<SqlParameter>
                    {
                        new SqlParameter("@factorType",(short)factorType.Value),
                    };
                }

                // The list is returned from inside the using block. The reader is disposed first
                // and the finally block runs afterwards, so disposing the context never cuts off a
                // read still in progress.
                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Customer_LastTransaction", parameters, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync()) list.Add(await LoadDataAsync(dr));
                    dr.Close();
                    return list;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Disposes only a context this method owns. With a transaction name, the shared
                // context must stay open for the caller's later steps and commit.
                if (string.IsNullOrEmpty(tranName)) { await dbContext.DisposeAsync(); }
            }
        }

        /// <summary>
        /// Lists orders that sp_Acc_Order_GetAllNotPayed reports as not paid, given an order date,
        /// a tafsil Guid and an order Guid. All three are always sent, even when a Guid is
        /// Guid.Empty.
        /// </summary>
        public async override Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate, Guid tafsilGuid, Guid orderGuid, CancellationToken token, string tranName)
        {
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            // Declared outside the try block so it can be returned after the finally block has
            // disposed an owned context.
            List<OrderNotPayedViewModel> list = new List<OrderNotPayedViewModel>();

            try
            {
                // Each parameter is built without an explicit type, so SqlParameter infers the SQL
                // type from the CLR value (DateTime, Guid).
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@OrderDate",orderDate),
                    new SqlParameter("@TafsilGuid",tafsilGuid),
                    new SqlParameter("@OrderGuid",orderGuid),
                };


                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Acc_Order_GetAllNotPayed", parameters, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadDataNotPayed(dr));
                    }
                    dr.Close();
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Same ownership rule as the other readers: dispose only when no transaction name
                // was given.
                if (string.IsNullOrEmpty(tranName)) { await dbContext.DisposeAsync(); }
            }

            // If the procedure returns no rows, an empty list is returned rather than null.
            return list;
        }

        /// <summary>
        /// Sets both SanadAffective and KardexAffective on every row of Acc_Order to the same flag.
        /// The statement has no WHERE clause.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext dbContext = null;

            try
            {
                // The context is fetched inside the try block, so a failure to get it is reported
                // through res rather than thrown. Like the reader methods, this method disposes
                // the context only when no transaction name was given.
                dbContext = await this.dbContext.GetContextAsync(tranName);
                // The bool is interpolated with its .NET text form, True or False, inside quotes,
                // and SQL Server converts that string to the bit columns. No parameters are passed
                // (null), and the affected-row result is stored in res.
                res.AddReturnedValue(await dbContext.ExecuteNoneQueryAsync($"update Acc_Order set SanadAffective='{value}' , KardexAffective='{value}'", null, tranName, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // The exception is added to res and not rethrown, so callers must check the
                // returned info to detect a failed update.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The null check covers the case where GetContextAsync itself threw, leaving
                // dbContext unassigned.
                if (string.IsNullOrEmpty(tranName) && dbContext != null) { await dbContext.DisposeAsync(); }
            }

            return res;
        }

        /// <summary>
        /// Runs sp_Acc_Order_UpdateCustomerFullName to set the stored name for a tafsil Guid. This
        /// method needs a caller-owned transaction and never disposes the context.
        /// </summary>
        public async override Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
        {
            // Thrown before the try block, so a missing transaction name reaches the caller as an
            // exception rather than being recorded in res.
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                // The context belongs to the caller's transaction, so there is no finally block
                // here. Committing and disposing it are left to whoever opened the transaction.
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@TafsilGuid",tafsilGuid),
                    new SqlParameter("@Name",name),
                };


                // This overload of ExecuteNoneQueryAsync takes an extra string argument, passed
                // empty, before the command type.
                res.AddReturnedValue(await dbContext.ExecuteNoneQueryAsync("sp_Acc_Order_UpdateCustomerFullName", parameters, tranName, token, "", CommandType.StoredProcedure));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Returns the order detail rows that sp_OrderDetail_GetBySerial finds for one serial, each
        /// mapped by LoadOrderDetailSerial.
        /// </summary>
        public async override Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token, string tranName)
        {
            // A null or empty serial is rejected before any context is fetched, so nothing needs
            // disposing on that path.
            if (string.IsNullOrEmpty(serial)) { throw new ArgumentNullException(nameof(serial)); }
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            try
            {
                List<OrderDetailSerialModel> list = new List<OrderDetailSerialModel>();

                List<SqlParameter> parameters = new List<SqlParameter>
                {
                    new SqlParameter("@Serial",serial),
                };

                // The list is returned from inside the using block, as in
                // GetAllCustomerLastTransactionAsync, so the reader closes before the finally
                // block can dispose an owned context.
                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_OrderDetail_GetBySerial", parameters, tranName, token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync()) list.Add(LoadOrderDetailSerial(dr));
                    dr.Close();
                    return list;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) { await dbContext.DisposeAsync(); }
            }
        }


        /// <summary>
        /// Builds one report item from the reader's current row, then enriches it with lookups
        /// outside this reader. The reader must already be positioned on a row by ReadAsync.
        /// </summary>
        private async Task<OrderReportBusiness> LoadDataAsync(DbDataReader dr)
        {
            // ContextGuid is passed in so the item and the lookups below refer to the same
            // context.
            OrderReportBusiness item = new OrderReportBusiness(ContextGuid);
            try
            {
                #region Read

                // Each column is read only when it is not DBNull, so a null column leaves the
                // property at its default. The casts unbox directly, so each column's stored type
                // must match exactly (uniqueidentifier to Guid, decimal to decimal, smallint to
                // short, int to int, bigint to long). A column missing from the result set makes
                // the indexer throw.
                if (dr["ReceptionGuid"] != DBNull.Value) item.ReceptionGuid = (Guid)dr["ReceptionGuid"];
                if (dr["PardakhtGuid"] != DBNull.Value) item.PardakhtGuid = (Guid)dr["PardakhtGuid"];
                if (dr["AfterAccount"] != DBNull.Value) item.AfterAccount = (decimal)dr["AfterAccount"];
                if (dr["AghsatGuid"] != DBNull.Value) item.AghsatGuid = (Guid)dr["AghsatGuid"];
                if (dr["AndroidIme"] != DBNull.Value) item.AndroidIme = dr["AndroidIme"].ToString();
                if (dr["AndroidImeLong"] != DBNull.Value) item.AndroidImeLong = (long)dr["AndroidImeLong"];
                if (dr["Avarez"] != DBNull.Value) item.Avarez = (decimal)dr["Avarez"];
                if (dr["B1TafsilGuid"] != DBNull.Value) item.B1TafsilGuid = (Guid)dr["B1TafsilGuid"];
                if (dr["B2TafsilGuid"] != DBNull.Value) item.B2TafsilGuid = (Guid)dr["B2TafsilGuid"];
                if (dr["B3TafsilGuid"] != DBNull.Value) item.B3TafsilGuid = (Guid)dr["B3TafsilGuid"];
                if (dr["B4TafsilGuid"] != DBNull.Value) item.B4TafsilGuid = (Guid)dr["B4TafsilGuid"];
                if (dr["BarnameNo"] != DBNull.Value) item.BarnameNo = dr["BarnameNo"].ToString();
                if (dr["TransferDate"] != DBNull.Value) item.TransferDate = (DateTime)dr["TransferDate"];
                if (dr["BeforeAccount"] != DBNull.Value) item.BeforeAccount = (decimal)dr["BeforeAccount"];
                if (dr["CpuSerial"] != DBNull.Value) item.CpuSerial = dr["CpuSerial"].ToString();
                if (dr["Date"] != DBNull.Value) item.Date = (DateTime)dr["Date"];
                if (dr["DateSabt"] != DBNull.Value) item.DateSabt = (DateTime)dr["DateSabt"];
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                if (dr["Discount"] != DBNull.Value) item.Discount = (decimal)dr["Discount"];
                if (dr["DiscountRows"] != DBNull.Value) item.DiscountRows = (decimal)dr["DiscountRows"];
                // Unboxing to an enum works only when the column's stored type matches the enum's
                // underlying type. This holds for FactorType here, and for SanadSt, PriceType,
                // PaymentMethod, ServerStatus and Source below.
                if (dr["FactorType"] != DBNull.Value) item.FactorType = (Document)dr["FactorType"];
                if (dr["DailyFactorNo"] != DBNull.Value) item.DailyFactorNo = (short)dr["DailyFactorNo"];
                if (dr["HazineTafsilGuid1"] != DBNull.Value) item.HazineTafsilGuid1 = (Guid)dr["HazineTafsilGuid1"];
                if (dr["HazineTafsilGuid2"] != DBNull.Value) item.HazineTafsilGuid2 = (Guid)dr["HazineTafsilGuid2"];
                if (dr["HazineTafsilGuid3"] != DBNull.Value) item.HazineTafsilGuid3 = (Guid)dr["HazineTafsilGuid3"];
                if (dr["HazineTafsilGuid4"] != DBNull.Value) item.HazineTafsilGuid4 = (Guid)dr["HazineTafsilGuid4"];
                if (dr["HazineTafsilGuid5"] != DBNull.Value) item.HazineTafsilGuid5 = (Guid)dr["HazineTafsilGuid5"];
                if (dr["HazineMoeinGuid1"] != DBNull.Value) item.HazineMoeinGuid1 = (Guid)dr["HazineMoeinGuid1"];
                if (dr["HazineMoeinGuid2"] != DBNull.Value) item.HazineMoeinGuid2 = (Guid)dr["HazineMoeinGuid2"];
                if (dr["HazineMoeinGuid3"] != DBNull.Value) item.HazineMoeinGuid3 = (Guid)dr["HazineMoeinGuid3"];
                if (dr["HazineMoeinGuid4"] != DBNull.Value) item.HazineMoeinGuid4 = (Guid)dr["HazineMoeinGuid4"];
                if (dr["HazineMoeinGuid5"] != DBNull.Value) item.HazineMoeinGuid5 = (Guid)dr["HazineMoeinGuid5"];
                if (dr["HddSerial"] != DBNull.Value) item.HddSerial = dr["HddSerial"].ToString();
                if (dr["TafsilGuid"] != DBNull.Value) item.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["MoeinGuid"] != DBNull.Value) item.MoeinGuid = (Guid)dr["MoeinGuid"];
                if (dr["Id2"] != DBNull.Value) item.Id2 = (int)dr["Id2"];
                if (dr["Ip"] != DBNull.Value) item.Ip = dr["Ip"].ToString();
                if (dr["Keraye"] != DBNull.Value) item.Keraye = (decimal)dr["Keraye"];
                if (dr["FareMoeinGuid"] != DBNull.Value) item.FareMoeinGuid = (Guid)dr["FareMoeinGuid"];
                if (dr["FareTafsilGuid"] != DBNull.Value) item.FareTafsilGuid = (Guid)dr["FareTafsilGuid"];
                if (dr["LkSerial"] != DBNull.Value) item.LkSerial = dr["LkSerial"].ToString();
                if (dr["PrintCount"] != DBNull.Value) item.PrintCount = (short)dr["PrintCount"];
                if (dr["PrintDate"] != DBNull.Value) item.PrintDate = (DateTime)dr["PrintDate"];
                if (dr["SanadNo"] != DBNull.Value) item.SanadNo = (int)dr["SanadNo"];
                if (dr["SanadSt"] != DBNull.Value) item.SanadSt = (SanadSt)dr["SanadSt"];
                if (dr["UserAccGuid"] != DBNull.Value) item.UserAccGuid = (Guid)dr["UserAccGuid"];
                if (dr["DeliveryId"] != DBNull.Value) item.DeliveryId = (int)dr["DeliveryId"];
                if (dr["DeliveryMessage"] != DBNull.Value) item.DeliveryMessage = dr["DeliveryMessage"].ToString();
                if (dr["DeliveryShortMessage"] != DBNull.Value) item.DeliveryShortMessage = dr["DeliveryShortMessage"].ToString();
                if (dr["DeliveryDate"] != DBNull.Value) item.DeliveryDate = (DateTime)dr["DeliveryDate"];
                if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
                if (dr["Modified"] != DBNull.Value) item.Modified = (DateTime)dr["Modified"];
                if (dr["PriceType"] != DBNull.Value) item.PriceType = (EnPriceType)dr["PriceType"];
                if (dr["IsTemp"] != DBNull.Value) item.IsTemp = (bool)dr["IsTemp"];
                if (dr["HostRefrenced"] != DBNull.Value) item.HostRefrenced = dr["HostRefrenced"].ToString();
                if (dr["B1MoeinGuid"] != DBNull.Value) item.B1MoeinGuid = (Guid)dr["B1MoeinGuid"];
                if (dr["B2MoeinGuid"] != DBNull.Value) item.B2MoeinGuid = (Guid)dr["B2MoeinGuid"];
                if (dr["B3MoeinGuid"] != DBNull.Value) item.B3MoeinGuid = (Guid)dr["B3MoeinGuid"];
                if (dr["B4MoeinGuid"] != DBNull.Value) item.B4MoeinGuid = (Guid)dr["B4MoeinGuid"];
                if (dr["AvarezTafsilGuid"] != DBNull.Value) item.AvarezTafsilGuid = (Guid)dr["AvarezTafsilGuid"];
                if (dr["AvarezMoeinGuid"] != DBNull.Value) item.AvarezMoeinGuid = (Guid)dr["AvarezMoeinGuid"];
                if (dr["TaxTafsilGuid"] != DBNull.Value) item.TaxTafsilGuid = (Guid)dr["TaxTafsilGuid"];
                if (dr["TaxMoeinGuid"] != DBNull.Value) item.TaxMoeinGuid = (Guid)dr["TaxMoeinGuid"];
                if (dr["CustName"] != DBNull.Value) item.CustName = dr["CustName"].ToString();
                if (dr["CustFamily"] != DBNull.Value) item.CustFamily = dr["CustFamily"].ToString();
                if (dr["CustMobile"] != DBNull.Value) item.CustMobile = dr["CustMobile"].ToString();
                if (dr["CustAddress"] != DBNull.Value) item.CustAddress = dr["CustAddress"].ToString();
                if (dr["CustZipCode"] != DBNull.Value) item.CustZipCode = dr["CustZipCode"].ToString();
                if (dr["CustTell"] != DBNull.Value) item.CustTell = dr["CustTell"].ToString();
                if (dr["PaymentMethod"] != DBNull.Value) item.PaymentMethod = (PaymentMethod)dr["PaymentMethod"];

                if (dr["ServerStatus"] != DBNull.Value) item.ServerStatus = (ServerStatusForClient)dr["ServerStatus"];
                if (dr["DeliveryStatus"] != DBNull.Value) item.DeliveryStatus = (bool)dr["DeliveryStatus"];
                // This line holds two separate statements: Source is read first, then B1.
                if (dr["Source"] != DBNull.Value) item.Source = (ENSource)dr["Source"]; if (dr["B1"] != DBNull.Value) item.B1 = (decimal)dr["B1"];
                if (dr["B2"] != DBNull.Value) item.B2 = (decimal)dr["B2"];
                if (dr["B3"] != DBNull.Value) item.B3 = (decimal)dr["B3"];
                if (dr["B4"] != DBNull.Value) item.B4 = (decimal)dr["B4"];

                if (dr["CustomerFullName"] != DBNull.Value) item.CustomerFullName = dr["CustomerFullName"].ToString();
                // Derived from item.Date after the read, so if the Date column was null, the
                // converted value is based on the property's default.
                item.DateSh = Calendar.MiladiToShamsi(item.Date);

                if (dr["PardakhtSum"] != DBNull.Value) item.PardakhtSum = (decimal)dr["PardakhtSum"];
                if (dr["ReceptionSum"] != DBNull.Value) item.ReceptionSum = (decimal)dr["ReceptionSum"];

                if (dr["Status"] != DBNull.Value) item.Status = (bool)dr["Status"];
                if (dr["Sum"] != DBNull.Value) item.Sum = (decimal)dr["Sum"];
                if (dr["SumKala"] != DBNull.Value) item.SumKala = (decimal)dr["SumKala"];
                if (dr["TasvieDay"] != DBNull.Value) item.TasvieDay = (int)dr["TasvieDay"];
                if (dr["Tax"] != DBNull.Value) item.Tax = (decimal)dr["Tax"];
                if (dr["TotalHazine"] != DBNull.Value) item.TotalHazine = (decimal)dr["TotalHazine"];
                if (dr["TotalHazine1"] != DBNull.Value) item.TotalHazine1 = (decimal)dr["TotalHazine1"];
                if (dr["TotalHazine2"] != DBNull.Value) item.TotalHazine2 = (decimal)dr["TotalHazine2"];
                if (dr["TotalHazine3"] != DBNull.Value) item.TotalHazine3 = (decimal)dr["TotalHazine3"];
                if (dr["TotalHazine4"] != DBNull.Value) item.TotalHazine4 = (decimal)dr["TotalHazine4"];
                if (dr["TotalHazine5"] != DBNull.Value) item.TotalHazine5 = (decimal)dr["TotalHazine5"];
                if (dr["TotalSum"] != DBNull.Value) item.TotalSum = (decimal)dr["TotalSum"];
                if (dr["SellerFactorNo"] != DBNull.Value) item.SellerFactorNo = dr["SellerFactorNo"].ToString();
                if (dr["ProductMoeinGuid"] != DBNull.Value) item.ProductMoeinGuid = (Guid)dr["ProductMoeinGuid"];
                if (dr["ProductTafsilGuid"] != DBNull.Value) item.ProductTafsilGuid = (Guid)dr["ProductTafsilGuid"];
                if (dr["DiscountTafsilGuid"] != DBNull.Value) item.DiscountTafsilGuid = (Guid)dr["DiscountTafsilGuid"];
                if (dr["DiscountMoeinGuid"] != DBNull.Value) item.DiscountMoeinGuid = (Guid)dr["DiscountMoeinGuid"];

                // Runs once per row with an empty transaction name and CancellationToken.None, so
                // the caller's cancellation token does not stop these lookups.
                CusCompactBusiness customerLastTransaction = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Acc, item.TafsilGuid, null, "", CancellationToken.None);
                // If the lookup returns null, the account falls back to 0 and the group to
                // Guid.Empty.
                item.TafsilAccount = customerLastTransaction?.Account ?? 0;
                item.CustomerGroupGuid = customerLastTransaction?.GroupGuid ?? Guid.Empty;
                
                #endregion

                // Joins the names of up to four marketer tafsils with " - ". For example, with
                // only B1 and B3 set to tafsils named X and Z, the result is "X - Z - ". Only B4
                // adds no separator after its name. A lookup that returns null contributes just
                // the separator.
                string bazaryab = "";
                // Skips both a null Guid and Guid.Empty, so .Value is only read when a real key is
                // present.
                if (item.B1TafsilGuid != null && item.B1TafsilGuid != Guid.Empty) bazaryab+= ((await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, item.B1TafsilGuid.Value))?.Name )+ " - ";
                if (item.B2TafsilGuid != null && item.B2TafsilGuid != Guid.Empty) bazaryab+=( (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, item.B2TafsilGuid.Value))?.Name )+ " - ";
                if (item.B3TafsilGuid != null && item.B3TafsilGuid != Guid.Empty) bazaryab+=( (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, item.B3TafsilGuid.Value))?.Name )+ " - ";
                if (item.B4TafsilGuid != null && item.B4TafsilGuid != Guid.Empty) bazaryab+=( (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, item.B4TafsilGuid.Value))?.Name );
                item.BazaryabFullName = bazaryab;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Rethrows after logging, so one bad row fails the whole read in the calling
                // method.
                throw;
            }

            return item;
        }

        /// <summary>
        /// Maps only Guid, Id2, Date and TotalSum from the current row. Other columns in the result
        /// are ignored.
        /// </summary>
        private OrderNotPayedViewModel LoadDataNotPayed(DbDataReader dr)
        {
            try
            {
                OrderNotPayedViewModel item = new OrderNotPayedViewModel();
                #region Read

                if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
                if (dr["Id2"] != DBNull.Value) item.Id2 = (int)dr["Id2"];
                // The Date column is stored in the DateSabt property, not a Date property.
                if (dr["Date"] != DBNull.Value) item.DateSabt = (DateTime)dr["Date"];
                if (dr["TotalSum"] != DBNull.Value) item.TotalSum = (decimal)dr["TotalSum"];
                #endregion
                return item;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

    }
}
