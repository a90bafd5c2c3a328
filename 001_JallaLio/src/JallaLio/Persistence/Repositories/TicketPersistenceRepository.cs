
/*
 * Runs the ticket list stored procedure with parameters built from a TicketFilter, turns each
 * result row into a TicketReportBusiness, and gives each ticket the foreground colour of its
 * status. GetAllAsync gets a database context, builds the SQL parameters and reads the rows
 * through LoadData. It then groups the tickets by StatusId and looks up each status once, not once
 * per ticket. When no transaction name is passed, the method disposes the context itself. Both
 * methods turn two known connection error messages into OperationCanceledException and log any
 * other error before rethrowing it.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Global;
using EntityCache.Business.Report;

using System.Data.SqlClient;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using JallaLio.Model;
using JallaLio.Persistence.Repositories.Tickets;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Uses the dbContext, ContextGuid and IsDisposed members that come from
    /// TicketPersistenceRepositoryBase.
    /// </summary>
    class TicketPersistenceRepository : TicketPersistenceRepositoryBase
    {
        public TicketPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Returns null instead of a partial list if the repository is disposed or cancellation is
        /// requested before or during the row reads; callers must handle that null as well as an
        /// empty list.
        /// </summary>
        public override async Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            // The transaction name and the caller name are passed in here and passed to
            // DisposeAsync in the finally block, so the two calls work as a pair.
            BaseModelContext context = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync)).ConfigureAwait(false);
            try
            {
                List<TicketReportBusiness> list = new List<TicketReportBusiness>();

                List<SqlParameter> parameters = new List<SqlParameter>();
                // With a null filter the list stays empty and the procedure runs without
                // parameters.
                if (filter != null)
                {
                    // The target GUID is sent only when it is set and not Guid.Empty, so an empty
                    // GUID behaves like no target filter.
                    if (filter?.TargetGuid != null && filter?.TargetGuid != Guid.Empty)
                        parameters.Add(new SqlParameter("@TargetGuid", filter.TargetGuid.Value));
                    if (filter.TargetType != EnTargetType.None)
                        parameters.Add(new SqlParameter("@TargetType", filter.TargetType));

                    if (filter?.DateTimeFrom != null)
                        parameters.Add(new SqlParameter("@DateTimeFrom", filter.DateTimeFrom.Value));
                    if (filter?.DateTimeTo != null)
                        parameters.Add(new SqlParameter("@DateTimeTo", filter.DateTimeTo.Value));

                    // A status list that is empty or that holds a zero entry adds no status
                    // parameter; for example, StatusId {0, 3} sends no @RefIdStatus.
                    if (filter.StatusId != null && !filter.StatusId.Contains(0) && filter.StatusId?.Any() == true)
                    {
                        List<int> statusIds = filter.StatusId.Select(q => (int)q).ToList();
                        // The ids go to StimulQueryBusiness.SaveAsync, and the positive value it
                        // returns is what the procedure gets as @RefIdStatus, not the ids
                        // themselves. If SaveAsync reports an error or returns zero or less, no
                        // status filter is sent.
                        ReturnedSaveFuncInfoWithValue<int> res = await StimulQueryBusiness.SaveAsync(ContextGuid, statusIds, new CancellationToken(), "").ConfigureAwait(false);
                        if (res.HasError == false && res.value > 0)
                        {
                            parameters.Add(new SqlParameter("@RefIdStatus", res.value));
                            // SaveChangesAsync runs only after SaveAsync has returned a usable
                            // value.
                            await context.SaveChangesAsync(token).ConfigureAwait(false);
                        }

                    }

                    // Priorities are deduplicated before saving, so {High, High, Low} is saved as
                    // two ids; the status list above is not deduplicated.
                    if (filter.Priorities != null && filter?.Priorities?.Any() == true)
                    {
                        List<int> statusIds = filter.Priorities.Select(q => (int)q).ToList().Distinct().ToList();
                        ReturnedSaveFuncInfoWithValue<int> res = await StimulQueryBusiness.SaveAsync(ContextGuid, statusIds, new CancellationToken(), "").ConfigureAwait(false);
                        if (res.HasError == false && res.value > 0)
                        {
                            parameters.Add(new SqlParameter("@RefIdPriority", res.value));
                            await context.SaveChangesAsync(token).ConfigureAwait(false);
                        }

                    }


                }

                // The reader is disposed when this using block ends, and the colour step below
                // runs inside the block.
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Global_Ticket_SelectAll",
                                                                 parameters,
                                                                tranName,
                                                                token).ConfigureAwait(false))

                {
                    // This check happens after the procedure has run, so a repository disposed
                    // during execution returns null without reading any rows.
                    if (!IsDisposed && !token.IsCancellationRequested)
                    {
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // The same check repeats on every row, so a long result can stop
                            // partway and return null.
                            if (IsDisposed || token.IsCancellationRequested)
                                return null;
                            list.Add(LoadData(dr));
                        }
                    }
                    else
                        return null;


                    //در این قسمت رنگ نشانه به وضعیت بازگشت داده می شوند
                    if (list?.Any() == true)
                    {
                        // Grouping by StatusId means SanadStatusReportBusiness.GetAsync is called
                        // once per distinct status; for example, ten tickets spread over two
                        // statuses give two lookups.
                        List<IGrouping<short, TicketReportBusiness>> tickets = list?.GroupBy(q => q.StatusId)?.ToList();
                        if (tickets?.Any() == true)
                        {
                            foreach (var item in tickets)
                            {
                                // Tickets with StatusId zero or below, including rows where
                                // StatusId was NULL and kept its default, are never looked up and
                                // keep their StatusColor unchanged.
                                if (item.Key > 0)
                                {
                                    SanadStatusReportBusiness st = await SanadStatusReportBusiness.GetAsync(ContextGuid, item.Key, token, tranName).ConfigureAwait(false);
                                    // When the status is not found or has no ForeColor, the
                                    // tickets in that group keep their current StatusColor.
                                    if (!string.IsNullOrEmpty(st?.MetaData?.ForeColor))
                                    {
                                        if (item?.Any() == true)
                                        {
                                            foreach (var ticket in item)
                                            {
                                                if (ticket != null)
                                                    ticket.StatusColor = st.MetaData.ForeColor;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }

                }

                return list;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only these two message texts are turned into cancellation and are not logged;
                // any other exception is logged and then rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "", "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketPersistenceRepository.cs", 85);
                throw;

            }
            finally
            {
                // A context that belongs to a named transaction is left open for the caller to
                // manage; only a context without a transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reads the current row of the reader, which must already be positioned by ReadAsync.
        /// Every column listed here must exist in the result set, or the indexer throws and the
        /// error is logged.
        /// </summary>
        private TicketReportBusiness LoadData(DbDataReader dr)
        {
            try
            {

                var result = new TicketReportBusiness();
                // Each column is checked for DBNull first, so a NULL column leaves that property
                // at its default instead of failing the cast.
                if (dr["Guid"] != DBNull.Value)
                {
                    result.Guid = (Guid)dr["Guid"];
                }
                if (dr["Number"] != DBNull.Value)
                {
                    result.Number = (int)dr["Number"];
                }
                if (dr["Title"] != DBNull.Value)
                {
                    result.Title = dr["Title"].ToString();
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    result.DateM = (DateTime)dr["DateM"];
                }
                if (dr["TargetGuid"] != DBNull.Value)
                {
                    result.TargetGuid = (Guid)dr["TargetGuid"];
                }
                if (dr["TargetType"] != DBNull.Value)
                {
                    result.TargetType = (EnTargetType)dr["TargetType"];
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    result.Modified = (DateTime)dr["Modified"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    result.Description = dr["Description"].ToString();
                }
                if (dr["ReferenceGuid"] != DBNull.Value)
                {
                    result.ReferenceGuid = (Guid?)dr["ReferenceGuid"];
                }
                if (dr["SourceGuid"] != DBNull.Value)
                {
                    result.SourceGuid = (Guid)dr["SourceGuid"];
                }
                if (dr["StatusId"] != DBNull.Value)
                {
                    // The cast needs the column to arrive as a smallint-compatible Int16; an int
                    // column would throw InvalidCastException here.
                    result.StatusId = (short)dr["StatusId"];
                }
                if (dr["Priority"] != DBNull.Value)
                {
                    // The value is unboxed as short before the conversion to Priority, because a
                    // boxed short cannot be unboxed directly as the enum unless the enum's
                    // underlying type is short.
                    result.Priority = (Priority)(short)dr["Priority"];
                }
                if (dr["SourceName"] != DBNull.Value)
                {
                    result.SourceName = dr["SourceName"].ToString();
                }
                if (dr["PartName"] != DBNull.Value)
                {
                    result.PartName = dr["PartName"].ToString();
                }
                if (dr["StatusName"] != DBNull.Value)
                {
                    result.StatusName = dr["StatusName"].ToString();
                }
                if (dr["SourceType"] != DBNull.Value)
                {
                    // TargetType and SourceType are unboxed directly as enums, which works only
                    // when the column type matches each enum's underlying type.
                    result.SourceType = (TicketTargetEnum)dr["SourceType"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    result.Status = (bool)dr["Status"];
                }

                return result;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The same error mapping as in GetAllAsync; a logged error is rethrown, so
                // GetAllAsync logs it a second time before it reaches the caller.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "", "LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\TicketPersistenceRepository.cs", 123);
                throw;

            }
        }
    }
}
