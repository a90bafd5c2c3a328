/*
 * Reads phone book report rows through a stored procedure and turns each one into a
 * PhoneBookReportBusiness object. GetAllAsync builds optional parameters from the filter and gets
 * a context from the holder. It then streams the reader and hands each row to LoadData. Both
 * methods handle errors the same way: OperationCanceledException passes through unchanged, two
 * known message texts become a new OperationCanceledException, and any other error is logged and
 * rethrown.
 */
using JallaLio.Model;
using PacketParser.Filters.Global;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.PhoneBookClasses;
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
    internal class PhoneBookPersistenceRepository:PhoneBookPersistenceRepositoryBase
    {

        #region ctor
        public PhoneBookPersistenceRepository(ContextHolder db):base(db)
        {
        }
        #endregion

        #region GetAllAsync

        /// <summary>
        /// The result has three forms. It is a list of mapped rows, or an empty list when the
        /// procedure returns no rows. It is null when the repository is disposed or the token is
        /// cancelled during reading, and any rows already read are then dropped, so callers must
        /// handle null as well as empty.
        /// </summary>
        public override async Task<IEnumerable<EntityCache.Business.Accounting.PhoneBook.PhoneBookReportBusiness>> GetAllAsync(PhoneBookFilter filter, CancellationToken token, string tranName = "")
        {
            var repo = this;
            BaseModelContext context = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\PhoneBookPersistenceRepository.cs", 21).ConfigureAwait(false);
            try
            {
                List<EntityCache.Business.Accounting.PhoneBook.PhoneBookReportBusiness> lst = new List<EntityCache.Business.Accounting.PhoneBook.PhoneBookReportBusiness>();
                List<SqlParameter> lstParam= new List<SqlParameter>();
                // Each filter value is sent only when it has a value. A null filter sends no
                // parameters at all, so the procedure is called with none of @Status, @DateFrom
                // and @DateTo.
                if (filter?.Status != null)
                    lstParam.Add(new SqlParameter("@Status", filter.Status.Value));
                if (filter?.DateFrom != null)
                    lstParam.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));
                if(filter?.DateTo!=null)
                    lstParam.Add(new SqlParameter("@DateTo", filter.DateTo.Value));
                using (DbDataReader reader = await context.ExecuteReaderAsync("sp_Acc_PhoneBook_SelectAll", lstParam, tranName, token, CommandType.StoredProcedure, 30, nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\PhoneBookPersistenceRepository.cs").ConfigureAwait(false))
                {
                    // Checked once before the first row and again before each row. A cancellation
                    // seen here ends the method with null instead of an exception.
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
                // An exception whose message contains either text is replaced by a bare
                // OperationCanceledException that does not carry the original. The caller
                // therefore sees it as a cancellation, and it is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();                    
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\PhoneBookPersistenceRepository.cs", 43);
                throw;
            }
            finally
            {
                // The context is disposed here only when no transaction name was given. With a
                // name, it is left open and disposing it is up to the caller.
                if(string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\PhoneBookPersistenceRepository.cs").ConfigureAwait(false);
            }
        }

        #endregion

        #region LoadData

        /// <summary>
        /// Maps the reader's current row. A column is read only when it is not DBNull, so a null
        /// column leaves its property at the default. The casts unbox directly, so the boxed value
        /// must be exactly a Guid, bool or DateTime; otherwise an InvalidCastException is logged
        /// and rethrown.
        /// </summary>
        private EntityCache.Business.Accounting.PhoneBook.PhoneBookReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                EntityCache.Business.Accounting.PhoneBook.PhoneBookReportBusiness eob = new EntityCache.Business.Accounting.PhoneBook.PhoneBookReportBusiness();

                if (dr["Guid"] != DBNull.Value)
                {
                    eob.Guid = (Guid)dr["Guid"];
                }

                if (dr["TitleGuid"] != DBNull.Value)
                {
                    eob.TitleGuid = (Guid)dr["TitleGuid"];
                }

                if (dr["Status"] != DBNull.Value)
                {
                    eob.Status = (Boolean)dr["Status"];
                }

                if (dr["Name"] != DBNull.Value)
                {
                    eob.Name = dr["Name"].ToString();
                }

                if (dr["Family"] != DBNull.Value)
                {
                    eob.Family = dr["Family"].ToString();
                }

                if (dr["Company"] != DBNull.Value)
                {
                    eob.Company = dr["Company"].ToString();
                }

                if (dr["Address1"] != DBNull.Value)
                {
                    eob.Address1 = dr["Address1"].ToString();
                }

                if (dr["Address2"] != DBNull.Value)
                {
                    eob.Address2 = dr["Address2"].ToString();
                }

                if (dr["Zip"] != DBNull.Value)
                {
                    eob.Zip = dr["Zip"].ToString();
                }

                if (dr["Date"] != DBNull.Value)
                {
                    eob.Date = (DateTime)dr["Date"];
                }

                if (dr["Description"] != DBNull.Value)
                {
                    eob.Description = dr["Description"].ToString();
                }

                if (dr["Modified"] != DBNull.Value)
                {
                    eob.Modified = (DateTime)dr["Modified"];
                }

                if (dr["IsLinked"] != DBNull.Value)
                {
                    // The IsLinked column fills IsChangedToCustomer. Unlike Status, it is not
                    // unboxed but parsed from its text form through ParseToBoolean, with false as
                    // the second argument.
                    eob.IsChangedToCustomer = PacketParser.Utilities.ParseToBoolean(dr["IsLinked"].ToString(), false);
                }

                return eob;
            }

            catch (OperationCanceledException c)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Uses the same translation as GetAllAsync. Any other exception is logged here,
                // then rethrown into GetAllAsync, whose generic catch logs it a second time.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new System.OperationCanceledException();
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", nameof(LoadData), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persistence\\Repositories\\PhoneBookPersistenceRepository.cs", 76);
                throw;
            }
        }

        #endregion
    }
}
