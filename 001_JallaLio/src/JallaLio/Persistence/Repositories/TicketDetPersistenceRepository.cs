/*
 * Reads ticket detail report rows through a stored procedure and maps each one into a
 * TicketReportBusiness object. GetAllAsync requires a filter and sends only the Guid filters that
 * are set and not empty. It gets a context from the holder and passes each reader row to LoadData.
 * Both methods handle errors the same way: OperationCanceledException passes through, two known
 * message texts become a new OperationCanceledException, and any other error is logged and
 * rethrown.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Tickets;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class TicketDetPersistenceRepository : TicketDetPersistenceRepositoryBase
    {

        #region ctor
        public TicketDetPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion

        #region GetAllAsync

        /// <summary>
        /// Returns the mapped rows, or an empty list when the procedure yields none. It returns
        /// null when the repository is disposed or the token is cancelled while reading, and rows
        /// read up to that point are discarded.
        /// </summary>
        public override async Task<IEnumerable<EntityCache.Business.Global.Tickets.TicketReportBusiness>> GetAllAsync(TicketDetFilter filter, CancellationToken token, string tranName = "")
        {
            var repo = this;
            BaseModelContext context = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketDetPersistenceRepository.cs", 20).ConfigureAwait(false);
            try
            {
                List<EntityCache.Business.Global.Tickets.TicketReportBusiness> lst = new List<EntityCache.Business.Global.Tickets.TicketReportBusiness>();

                // This throw happens inside the try, so the generic catch logs it and rethrows it.
                // The finally block still disposes the context when no transaction name was given.
                if (filter == null)
                    throw new ArgumentNullException();
                List<SqlParameter> lstParam = new List<SqlParameter>();
                // A Guid is sent only when it is neither null nor Guid.Empty. For example, a
                // filter with only MasterGuid set sends just @MasterGuid, and a filter with all
                // three empty sends no parameters.
                if (filter?.CashierGuid != null && filter?.CashierGuid != Guid.Empty)
                    lstParam.Add(new SqlParameter("@CashierGuid", filter.CashierGuid));
                if (filter?.TafsilGuid != null && filter?.TafsilGuid != Guid.Empty)
                    lstParam.Add(new SqlParameter("@TafsilGuid", filter.TafsilGuid));
                if (filter?.MasterGuid != null && filter?.MasterGuid != Guid.Empty)
                    lstParam.Add(new SqlParameter("@MasterGuid", filter.MasterGuid));
                using (DbDataReader reader = await context.ExecuteReaderAsync("sp_Global_TicketDet_SelectAll",
                    lstParam, tranName, token, CommandType.StoredProcedure, 30, nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketDetPersistenceRepository.cs").ConfigureAwait(false))
                {
                    // Checked before the first row and again before every row. Cancellation here
                    // yields null rather than an exception.
                    if (repo.IsDisposed || token.IsCancellationRequested)
                        return null;
                    while (await reader.ReadAsync(token).ConfigureAwait(false))
                    {
                        if (repo.IsDisposed || token.IsCancellationRequested)
                            return null;
                        lst.Add(repo.LoadData(reader));
                    }
                }
                return lst;
            }
            catch (OperationCanceledException c)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A match on either message text is rethrown as a new OperationCanceledException
                // without the original error, and nothing is logged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();                    
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketDetPersistenceRepository.cs", 42);
                throw;
            }
            finally
            {
                // The method disposes only a context it got without a transaction name. A named
                // context stays open and is the caller's to dispose.
                if(string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketDetPersistenceRepository.cs").ConfigureAwait(false);
            }
        }

        #endregion

        #region LoadData

        /// <summary>
        /// Fills one object from the reader's current row. A column that is DBNull leaves its
        /// property at the default. Every cast unboxes, so each column's boxed type must match
        /// exactly, for example Guid for the Guid columns and int for Number. Otherwise an
        /// InvalidCastException is logged and rethrown.
        /// </summary>
        private EntityCache.Business.Global.Tickets.TicketReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                EntityCache.Business.Global.Tickets.TicketReportBusiness eob = new EntityCache.Business.Global.Tickets.TicketReportBusiness();

                if (dr["Guid"] != DBNull.Value)
                {
                    eob.Guid = (Guid)dr["Guid"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    eob.Number = (int)dr["Number"];
                }

                if (dr["Title"] != DBNull.Value)
                {
                    eob.Title = dr["Title"].ToString();
                }

                if (dr["DateM"] != DBNull.Value)
                {
                    eob.DateM = (DateTime)dr["DateM"];
                }

                if (dr["TargetGuid"] != DBNull.Value)
                {
                    eob.TargetGuid = (Guid)dr["TargetGuid"];
                }

                if (dr["TargetType"] != DBNull.Value)
                {
                    // The value is unboxed straight to the enum. This works only when the column's
                    // boxed type equals the enum's underlying type, and the same holds for
                    // SourceType below.
                    eob.TargetType = (PacketParser.Entities.EnTargetType)dr["TargetType"];
                }

                if (dr["Modified"] != DBNull.Value)
                {
                    eob.Modified = (DateTime)dr["Modified"];
                }

                if (dr["Description"] != DBNull.Value)
                {
                    eob.Description = dr["Description"].ToString();
                }

                if (dr["ReferenceGuid"] != DBNull.Value)
                {
                    eob.ReferenceGuid = (Guid)dr["ReferenceGuid"];
                }

                if (dr["SourceGuid"] != DBNull.Value)
                {
                    eob.SourceGuid = (Guid)dr["SourceGuid"];
                }

                if (dr["SourceType"] != DBNull.Value)
                {
                    eob.SourceType = (PacketParser.Entities.TicketTargetEnum)dr["SourceType"];
                }

                if (dr["StatusId"] != DBNull.Value)
                {
                    // StatusId and Priority must both arrive as Int16. Priority is unboxed as
                    // short first and then converted, so a stored 2 becomes (Priority)2.
                    eob.StatusId = (short)dr["StatusId"];
                }

                if (dr["Priority"] != DBNull.Value)
                {
                    eob.Priority = (PacketParser.Entities.Priority)((Int16)dr["Priority"]);
                }

                if (dr["SourceName"] != DBNull.Value)
                {
                    eob.SourceName = dr["SourceName"].ToString();
                }

                if (dr["PartName"] != DBNull.Value)
                {
                    eob.PartName = dr["PartName"].ToString();
                }

                if (dr["StatusName"] != DBNull.Value)
                {
                    eob.StatusName = dr["StatusName"].ToString();
                }

                if (dr["MasterGuid"] != DBNull.Value)
                {
                    eob.MasterGuid = (Guid)dr["MasterGuid"];
                }
                return eob;
            }
            catch (OperationCanceledException c)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Uses the same translation as GetAllAsync. Other failures are logged here and
                // rethrown into GetAllAsync's generic catch, which logs them again before
                // rethrowing.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();                    
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", nameof(LoadData), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketDetPersistenceRepository.cs", 79);
                throw;
            }
        }

        #endregion        

    }
}
