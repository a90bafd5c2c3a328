/*
 * Builds a placement kardex report by running sp_Acc_Placement_Report with only the filter values
 * that are actually set, then turns each returned row into a view model. GetAllKardexAsync owns
 * the context and reader and calls LoadData once per row. LoadData copies each named column that
 * is not DBNull and leaves the model's default for the rest. Both methods turn two
 * connection-failure messages into cancellation, and log and rethrow every other error.
 */
using PacketParser.BusinessLayer.Models.Placement;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PlacementPersistenceRepository : SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel.PlacementPersistenceRepositoryBase
    {
        public PlacementPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override async Task<IEnumerable<PlacementKardexViewModel>> GetAllKardexAsync(PlacementKardexFilter filter, CancellationToken token, String tranName)
        {
            using var monitor = new JaegerMonitor(); var dbContext0 = await dbContext.GetContextAsync(tranName).ConfigureAwait(false); var context = dbContext0; try
            {
                var result = new List<PlacementKardexViewModel>();
                List<SqlParameter> sqlParams = new List<SqlParameter>();

                // A value is sent only when it is meaningful: Guid.Empty, zero and null all count
                // as not set, and a null filter sends nothing. So a range bound of exactly 0
                // cannot be used for filtering; for example, NumberFrom = 0 with NumberTo = 10
                // sends only @NumberTo.
                if ((filter?.PlacementGuid ?? Guid.Empty) != Guid.Empty)
                    sqlParams.Add(new SqlParameter("@PlacementGuid", filter.PlacementGuid.Value));

                if ((filter?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    sqlParams.Add(new SqlParameter("@TafsilGuid", filter.TafsilGuid.Value));

                if ((filter?.CashierGuid ?? Guid.Empty) != Guid.Empty)
                    sqlParams.Add(new SqlParameter("@CashierGuid", filter.CashierGuid.Value));

                if ((filter?.NumberFrom ?? 0) != 0)
                    sqlParams.Add(new SqlParameter("@NumberFrom", filter.NumberFrom));

                if ((filter?.NumberTo ?? 0) != 0)
                    sqlParams.Add(new SqlParameter("@NumberTo", filter.NumberTo));

                // Dates are checked only against null, so any date value that is present,
                // including the minimum, is sent.
                if (filter?.DateFrom != null)
                    sqlParams.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));

                if (filter?.DateTo != null)
                    sqlParams.Add(new SqlParameter("@DateTo", filter.DateTo.Value));

                if ((filter?.PeopleCountFrom ?? 0) != 0)
                    sqlParams.Add(new SqlParameter("@PeopleCountFrom", filter.PeopleCountFrom));

                if ((filter?.PeopleCountTo ?? 0) != 0)
                    sqlParams.Add(new SqlParameter("@PeopleCountTo", filter.PeopleCountTo));

                if ((filter?.SumFrom ?? 0) != 0)
                    sqlParams.Add(new SqlParameter("@SumFrom", filter.SumFrom));

                if ((filter?.SumTo ?? 0) != 0)
                    sqlParams.Add(new SqlParameter("@SumTo", filter.SumTo));

                // With no filter values set, the list is replaced by null, so the procedure is
                // called without any parameters rather than with an empty collection.
                if (sqlParams == null || sqlParams.Any() == false)
                    sqlParams = null;

                // The reader is disposed when the method leaves, and this happens before the
                // finally block disposes the context.
                using var dr = await context.ExecuteReaderAsync("sp_Acc_Placement_Report", sqlParams, tranName, token).ConfigureAwait(false);
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        result.Add(LoadData(dr));
                    }
                }
                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // When a transaction name is given, the context is not disposed here; only calls
                // made outside a named transaction release it.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Reads one row from the current reader position and does not advance it. Every column
        /// named below must exist in the result set, even if it holds DBNull; otherwise the lookup
        /// by name throws.
        /// </summary>
        private PlacementKardexViewModel LoadData(DbDataReader dr)
        {
            try
            {
                PlacementKardexViewModel model = new PlacementKardexViewModel();

                // Each check skips DBNull, so the property keeps its default value; for example, a
                // null EndDate leaves model.EndDate unset instead of failing the cast.
                if (dr["MasterGuid"] != DBNull.Value)
                {
                    model.MasterGuid = (Guid)dr["MasterGuid"];
                }

                if (dr["StartDate"] != DBNull.Value)
                {
                    model.StartDate = (DateTime)dr["StartDate"];
                }

                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    model.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["CashierGuid"] != DBNull.Value)
                {
                    model.CashierGuid = (Guid)dr["CashierGuid"];
                }

                if (dr["Description"] != DBNull.Value)
                {
                    model.Description = dr["Description"].ToString();
                }

                if (dr["Sum"] != DBNull.Value)
                {
                    // These casts unbox, so the column's runtime type must match exactly: Sum and
                    // ReceptionSum must arrive as decimal, and PeopleCount and Number as int. A
                    // different numeric type throws InvalidCastException.
                    model.Sum = (decimal)dr["Sum"];
                }

                if (dr["PeopleCount"] != DBNull.Value)
                {
                    model.PeopleCount = (int)dr["PeopleCount"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    model.Number = (int)dr["Number"];
                }

                if (dr["EndDate"] != DBNull.Value)
                {
                    model.EndDate = (DateTime)dr["EndDate"];
                }

                if (dr["ReceptionGuid"] != DBNull.Value)
                {
                    model.ReceptionGuid = (Guid)dr["ReceptionGuid"];
                }

                if (dr["TafsilName"] != DBNull.Value)
                {
                    model.TafsilName = dr["TafsilName"].ToString();
                }

                if (dr["CashierName"] != DBNull.Value)
                {
                    model.CashierName = dr["CashierName"].ToString();
                }

                if (dr["ReceptionSum"] != DBNull.Value)
                {
                    model.ReceptionSum = (decimal)dr["ReceptionSum"];
                }

                if (dr["State"] != DBNull.Value)
                {
                    // State must arrive as a boxed int. It is unboxed, narrowed to short and then
                    // converted to the enum; a value outside the short range wraps around rather
                    // than failing.
                    model.State = (EnPlacementStatus)(short)(int)dr["State"];
                }

                return model;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // This applies the same message check as the outer method, so a connection failure
                // while reading a row also surfaces as cancellation.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
