/*
 * Reads and writes person-group records through named stored procedures and turns the rows it
 * reads into PersonGroupBusiness objects. Each public method follows the same steps: it checks the
 * token, gets a context from DatabaseContext for the transaction name, runs one procedure, and in
 * finally disposes that context only when no transaction name was given, so a context tied to a
 * caller's transaction stays open. Read paths fill a PersonGroup from the current reader row
 * through LoadData, then convert it with Mapper. Save and delete methods put failures into
 * ReturnedSaveFuncInfo, while count and get methods log the exception and rethrow it.
 */
using AccEntityFramworkPersistence.Persistence.Repositories.Attendance;
using JallaLio.Model;
using EntityCache.Business.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace JallaLio.Persistence.Repositories.Attendance
{
    /// <summary>
    /// Overrides the base repository members with direct stored-procedure calls; it keeps no state
    /// of its own besides the context holder passed to the base.
    /// </summary>
    public class PersonGroupPersistenceRepository : PersonGroupPersistenceRepositoryBase
    {

        /// <summary>
        /// The ContextHolder is only passed to the base class; each method below gets its own
        /// context through DatabaseContext.
        /// </summary>
        public PersonGroupPersistenceRepository(ContextHolder context) : base(context)
        {
        }

        #region Public

        /// <summary>
        /// Returns the scalar count from the procedure for people in group id; the id is sent as
        /// SmallInt to match the short parameter.
        /// </summary>
        public override async Task<int> CountGroupIDAsync(short id, string tranName, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // The same tranName and 60000 argument are used by every method, so all calls made
            // with one tranName share the context tied to that name.
            var context = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@GroupID",SqlDbType.SmallInt)
                    {
                        Value=id
                    }
                };

                return await context.ExecuteScalarAsync<int>("[dbo].[sp_Person_CountByGroupId]", parameters, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general catch so it is not logged as an
                // error.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // An empty string counts the same as null here, so the context is disposed and not
                // kept for a transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A null status is sent as SQL NULL instead of a bit value, which lets the procedure tell
        /// "no filter" apart from false.
        /// </summary>
        public override async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var context = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@St",SqlDbType.Bit)
                    {
                        Value=status.HasValue?(object)status.Value:DBNull.Value
                    }
                };

                return await context.ExecuteScalarAsync<int>("[dbo].[sp_PersonGroup_Count]", parameters, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is also kept out of the error log and rethrown as is.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Deletes every listed guid in one procedure call by passing them as a table-valued
        /// parameter; failures come back as errors in the result, not as exceptions.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var ret = new ReturnedSaveFuncInfo();
            // Null or empty input returns an empty result before any context is opened, so finally
            // has nothing to dispose.
            if (items == null || !items.Any())
            {
                return ret;
            }
            var context = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                var dt = new DataTable();
                dt.Columns.Add("Guid", typeof(Guid));
                // Duplicates are removed before the table is filled, e.g. guids {a, a, b} produce
                // two rows.
                foreach(var g in items.Distinct())
                {
                    dt.Rows.Add(new object[] { g });
                }
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@Guids",SqlDbType.Structured)
                    {
                        // TypeName must name the server's table type, and the single Guid column
                        // has to match its layout.
                        TypeName="dbo.GuidListType",
                        Value=dt
                    }
                };

                // The scalar result is discarded, so success here means only that no exception was
                // thrown.
                await context.ExecuteScalarAsync<int>("[dbo].[sp_PersonGroup_DeleteRange]", parameters, tranName, token).ConfigureAwait(false);
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The message is logged and recorded in ret, and the method returns ret instead of
                // rethrowing.
                ret.AddError(ex.Message);
                return ret;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Streams all rows the procedure returns for the status filter into PersonGroup entities,
        /// then maps the whole list in one call.
        /// </summary>
        public override async Task<IEnumerable<PersonGroupBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@ST",SqlDbType.Bit)
                {
                    Value=status.HasValue?(object)status.Value:DBNull.Value
                }
            };
            var items = new List<PersonGroup>();
            var context = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                using (DbDataReader dr = await context.ExecuteReaderAsync("[dbo].[sp_PersonGroup_SelectAll]", parameters, tranName, token).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Checking inside the loop stops a long read between rows, not only at
                        // ReadAsync.
                        token.ThrowIfCancellationRequested();
                        var personGroup = new PersonGroup();
                        // LoadData either returns true or throws, so in practice every row that is
                        // read is added.
                        if (LoadData(personGroup, dr))
                            items.Add(personGroup);
                    }
                    token.ThrowIfCancellationRequested();
                    return await new Mapper().MapListAsync("", items).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Passes status true, so this overload never asks for the NULL "no filter" case.
        /// </summary>
        public override async Task<IEnumerable<PersonGroupBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return await GetAllAsync(true, token, tranName).ConfigureAwait(false);
        }

        public override async Task<PersonGroupBusiness> GetAsync(short pId, string tranName, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var @params = new List<SqlParameter>
            {
                new SqlParameter("@Id",pId)
            };
            var item = new PersonGroup();
            var c = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                using (var dr = await c.ExecuteReaderAsync("sp_PersonGroup_SelectRow", @params, tranName, token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    // Only the first row is read; any further rows are ignored.
                    if (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        LoadData(item, dr);
                    }
                    else
                    {
                        // Returning null here still runs finally, so the context is disposed when
                        // there is no transaction.
                        return null;
                    }
                    token.ThrowIfCancellationRequested();
                    return await new Mapper().MapAsync("", item).ConfigureAwait(false);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Two specific message texts are turned into OperationCanceledException, so
                // callers see cancellation and the error is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Goes straight to the database through GetFromDatabaseAsync; no other lookup is tried
        /// first.
        /// </summary>
        public override async Task<PersonGroupBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return await GetFromDatabaseAsync(guid, token, tranName).ConfigureAwait(false);
        }

        public override async Task<PersonGroupBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@Guid",guid)
            };
            var c = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                using (var dr = await c.ExecuteReaderAsync("sp_PersonGroup_SelectRowByGuid", parameters, tranName, token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    // No matching row yields null rather than an exception.
                    if (!await dr.ReadAsync(token).ConfigureAwait(false))
                        return null;
                    var m = new PersonGroup();
                    LoadData(m, dr);
                    token.ThrowIfCancellationRequested();
                    return await new Mapper().MapAsync("", m).ConfigureAwait(false);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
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
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Deletes by guid and reports "not found" as an error when the procedure's scalar result
        /// is null or not positive.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var res = new ReturnedSaveFuncInfo();
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@Guid",SqlDbType.UniqueIdentifier)
                {
                    Value=guid
                }
            };
            var context = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                var c = await context.ExecuteScalarAsync<int?>("[dbo].[sp_PersonGroup_DeleteByGuid]", parameters, tranName, token).ConfigureAwait(false);
                // A null result becomes 0, e.g. null → 0 → error added, while 1 → no error.
                var intC = Convert.ToInt32(c.GetValueOrDefault());
                // This check runs after the procedure has finished, so a cancel here throws even
                // though the delete call already completed.
                token.ThrowIfCancellationRequested();
                if (intC <= 0)
                {
                    // The Persian text is the user-facing message recorded when no row was
                    // deleted.
                    res.AddError("رکوردی با مشخصات ارسالی جهت حذف یافت نشد.");
                }
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddError(ex.Message);
                return res;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Inserts or updates one group through a single procedure; all fields are sent, with null
        /// Code or Name sent as SQL NULL.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PersonGroupBusiness item, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            var ret = new ReturnedSaveFuncInfo();
            var context = await DatabaseContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@Id",SqlDbType.Int)
                    {
                        Value=item.Id
                    },
                    new SqlParameter("@ParentID",SqlDbType.Int)
                    {
                        Value= item.ParentId
                    },
                    new SqlParameter("@SubGroups",SqlDbType.Int)
                    {
                        Value= item.SubGroups
                    },
                    new SqlParameter("@Level",SqlDbType.Int)
                    {
                        Value= item.Level
                    },
                    new SqlParameter("@Code",SqlDbType.NVarChar,50)
                    {
                        Value=item.Code??(object)DBNull.Value
                    },
                    new SqlParameter("@Name",SqlDbType.NVarChar,255)
                    {
                        Value=item.Name??(object)DBNull.Value
                    },
                    new SqlParameter("@St",SqlDbType.Bit)
                    {
                        Value=item.Status
                    }
                };

                // The procedure's scalar result is read as the row id.
                var c = await context.ExecuteScalarAsync<int>("[dbo].[sp_PersonGroup_Save]", parameters, tranName, token).ConfigureAwait(false);
                // Only an item with Id ≤ 0 takes the returned id, cast to short; e.g. Id 0 and
                // result 17 give item.Id = 17, while an existing Id 5 stays 5.
                if (item.Id <= 0)
                    item.Id = (short)c;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException )
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddError(ex.Message);
                return ret;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Saves the items one after another through SaveAsync on the same tranName and gathers
        /// each item's error message into one result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PersonGroupBusiness> items, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Null input returns an empty result; an empty list does the same because the loop
                // never runs.
                if (items == null)
                {
                    return ret;
                }
                foreach (var i in items)
                {
                    token.ThrowIfCancellationRequested();
                    var ret2 = await SaveAsync(i, token, tranName).ConfigureAwait(false);
                    // A failed item does not stop the loop, so later items are still saved and ret
                    // can hold several messages.
                    if (ret2?.HasError == true)
                        ret.AddError(ret2.ErrorMessage);
                }

                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddError(ex.Message);
                // Unlike the other save methods, an unexpected exception here is logged and then
                // rethrown, so the caller gets the exception, not ret.
                throw;
            }
        }

        #endregion

        #region Private        

        /// <summary>
        /// Copies the current reader row into personGroup and leaves a property unchanged when its
        /// column is DBNull. The direct casts need the exact CLR types from the reader: short for
        /// Id, SubGroups and Level, int for ParentID, bool for St. Any other type throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private bool LoadData(PacketParser.Entities.Attendance.PersonGroup personGroup, DbDataReader dr)
        {
            try
            {
                if (dr["Id"] != DBNull.Value)
                    personGroup.Id = (short)dr["Id"];
                if (dr["ParentID"] != DBNull.Value)
                    personGroup.ParentId = (int)dr["ParentID"];
                if (dr["SubGroups"] != DBNull.Value)
                    personGroup.SubGroups = (short)dr["SubGroups"];
                if (dr["Level"] != DBNull.Value)
                    personGroup.Level = (short)dr["Level"];
                // Code and Name use ToString, so they accept any non-null column type, unlike the
                // cast fields.
                if (dr["Code"] != DBNull.Value)
                    personGroup.Code = dr["Code"].ToString();
                if (dr["Name"] != DBNull.Value)
                    personGroup.Name = dr["Name"].ToString();
           
                if (dr["St"] != DBNull.Value)
                    personGroup.Status = (bool)dr["St"];
 
                // The method never returns false; a bad row ends in an exception instead.
                return true;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion
    }
}
