/*
 * Reads a compact view of customers from SQLite by joining the Customer and Tafsil tables,
 * optionally filtered by status, name, family name, code and GUID. The filtered GetAllAsync builds
 * the WHERE clause and its positional arguments side by side; the status-only overload and the
 * lookup by code both route through it. Rows are materialised as a nested subclass with a
 * parameterless constructor, while the private mapper supplies the Customer-to-CusCompactBusiness
 * conversion exposed through MapFromDatabase. Calls to the filtered query after Dispose throw
 * ObjectDisposedException.
 */
using System.Threading;
using System;
using System.Text;
using System.Linq;
using SQLite;
using System.Threading.Tasks;
using PacketParser.Entities;
using EntityCache.Entities;
using EntityCache.Business;
using PacketParser.Mapping;
using EntityCache.Core.Repository;
using System.Collections.Generic;
using PacketParser.BusinessLayer;

namespace EntityCache.Persistence.Repository
{
    internal partial class CustomerCompactPersistenceRepository : PersistenceCompactRepository<CusCompactBusiness, Customer>,
        ICustomerCompactRepository
    {
        private mapper Mapper { get; set; } = new mapper();

        public CustomerCompactPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
            base(asyncConnection, context)
        {

        }

        /// <summary>
        /// Each filter is optional: a null status, a null or empty string, a code of 0 or less and
        /// a null guid each leave their condition out, and the conditions present are joined with
        /// AND. With no filters every joined row is returned.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(string name, string family, long code, Guid? guid, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var statement = new StringBuilder();
                    // ContextGuid goes first because the first ? sits in the SELECT list; later
                    // arguments must be added in the same order as their conditions. Example:
                    // status true and code 5 give "Customer.Status=? AND Tafsil.Code=?" with
                    // arguments ContextGuid, "1", 5.
                    var args = new List<object> { ContextGuid };
                    // Status is bound as the text "1" or "0", and this value is only added when
                    // status has a value.
                    var statusPrm = status == true ? "1" : "0";

                    if (status.HasValue)
                    {
                        statement.Append("Customer.Status=?");
                        args.Add(statusPrm);
                    }

                    if (!string.IsNullOrEmpty(name))
                    {
                        // Checking the builder length puts AND only between conditions, never
                        // before the first one.
                        if (statement.Length > 0)
                            statement.Append(" AND ");

                        statement.Append("Customer.Name=?");
                        args.Add(name);
                    }

                    if (!string.IsNullOrEmpty(family))
                    {
                        if (statement.Length > 0)
                            statement.Append(" AND ");

                        statement.Append("Customer.Family=?");
                        args.Add(family);
                    }

                    // A code of zero or below adds no code filter.
                    if (code > 0)
                    {
                        if (statement.Length > 0)
                            statement.Append(" AND ");

                        statement.Append("Tafsil.Code=?");
                        args.Add(code);
                    }

                    if (guid.HasValue)
                    {
                        if (statement.Length > 0)
                            statement.Append(" AND ");

                        statement.Append("Customer.Guid=?");
                        args.Add(guid.Value);
                    }

                    // sqlite-net needs a parameterless constructor to create each row, hence the
                    // nested subclass. Columns are matched to properties by name, so ContextGuid
                    // comes from the selected parameter and replaces the empty string given to the
                    // base constructor.
                    return await AsyncConnection.QueryAsync<CusCompactBusinessWithEmptyConstructor>
                    (
                        "SELECT ? as ContextGuid,Tafsil.Account,Tafsil.Code,Customer.Guid,Customer.Address1,Customer.Address2,Customer.Description,Customer.Family,Customer.FullName,Customer.GroupGuid,Customer.IsBazaryab,Customer.IsSuperVisor,Customer.IsEtebari,Customer.Location,Customer.Modified,Customer.Name,Customer.PicFace,Customer.PicSign,Customer.Special,Customer.Status,Customer.TitleGuid,Customer.VisitorGuid,Customer.Zip,Customer.ServerStatus,Tafsil.TafsilGroupGuid " +
                        "FROM Customer " +
                        "INNER join Tafsil ON Customer.Guid = Tafsil.Guid" +
                        (statement.Length > 0 ? " WHERE " + statement.ToString() : ""), args.ToArray());
                }
                catch (Exception exp)
                {
                    // A failed query is logged and yields null, so callers must handle null;
                    // GetAsync below does so with the null-conditional operator.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return null;
                }
            }
        }

        public override Task<IEnumerable<CusCompactBusiness>> GetAllAsync(bool? status, string tranName)
        {
            // Passes no name, family, code or guid, so only the status filter can apply.
            return GetAllAsync(null, null, 0, null, status, tranName);
        }

        public async Task<CusCompactBusiness> GetAsync(long code, string tranName)
        {
            // Returns null when nothing matches or the query failed. A code of 0 or less adds no
            // filter, so the first row of the whole join would be returned.
            return (await GetAllAsync(null, null, code, null, null, tranName))?.FirstOrDefault();
        }

        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasFaceImageAsync(string fileName, string tranName)
        {
            throw new NotImplementedException("از کش بخون دوست عزیز");
        }

        public Task<ReturnedSaveFuncInfoWithValue<bool>> HasSignImageAsync(string fileName, string tranName)
        {
            throw new NotImplementedException("از کش بخون دوست عزیز");
        }

        public Task<int> CountWithThisTitleAsync(Guid guid, string tranName)
        {
            throw new NotImplementedException("از کش بخون دوست عزیز");
        }

        public Task<CusCompactBusiness> GetAsync(int id, string tranName)
        {
            throw new NotImplementedException("از کش بخون دوست عزیز");
        }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose, so a second call returns at once even if
                // the first base disposal threw and was logged.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        public void ResetCache(string tranName)
        {
            throw new NotImplementedException();
        }

        public Task UpdateAccountAsync(Guid guid, decimal account, string tranName)
        {
            throw new NotImplementedException("از کش بخون دوست عزیز");
        }

        /// <summary>
        /// Only the Customer-to-business direction is overridden in this class.
        /// </summary>
        public override IItemAsyncMapper<Customer, CusCompactBusiness> MapFromDatabase => Mapper;

        private class mapper : PacketParser.Mapping.IItemAsyncMapper<Customer, CusCompactBusiness>
        {
            /// <summary>
            /// A null source yields null; otherwise Customer fields are copied onto the given or a
            /// new compact object. Account, Code, FullName, Location, ServerStatus and
            /// TafsilGroupGuid, which the SQL query selects, are not set by this mapper.
            /// </summary>
            public async Task<CusCompactBusiness> MapAsync(string contextGuid, Customer source, CusCompactBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new CusCompactBusiness(contextGuid);

                    // Assigned again so a caller-supplied destination also carries the current
                    // context.
                    destination.ContextGuid = contextGuid;

                    destination.Address1 = source.Address1;
                    destination.Address2 = source.Address2;
                    destination.Description = source.Description;
                    destination.Family = source.Family;
                    destination.IsBazaryab = source.IsBazaryab;
                    destination.IsSupervisor = source.IsSupervisor;
                    destination.IsEtebari = source.IsEtebari;
                    destination.Name = source.Name;
                    destination.PicFace = source.PicFace;
                    destination.PicSign = source.PicSign;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.Zip = source.Zip;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupGuid = source.GroupGuid;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.TitleGuid = source.TitleGuid;
                }
                catch (Exception exp)
                {
                    // The exception is logged and the partly filled destination is returned, not
                    // thrown.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            public Task<System.Collections.Generic.List<CusCompactBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<Customer> source, System.Collections.Generic.List<CusCompactBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Delegates to the shared list extension, passing this mapper so each Customer
                // goes through MapAsync above.
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Used only as the row type of the query in GetAllAsync; its empty context string is
        /// overwritten by the selected ContextGuid column.
        /// </summary>
        internal class CusCompactBusinessWithEmptyConstructor : CusCompactBusiness
        {
            public CusCompactBusinessWithEmptyConstructor() : base("") { }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public async Task<List<CusCompactBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null) => (await GetAllAsync(status, tranName))?.ToList();
        public Task<int> CountWithThisTitleAsync(Guid guid, CancellationToken token, string tranName = null) => CountWithThisTitleAsync(guid, tranName);
        public void ResetCache(CancellationToken token, string tranName = null) => ResetCache(tranName);
        public Task UpdateAccountAsync(Guid guid, decimal account, CancellationToken token, string tranName = null) => UpdateAccountAsync(guid, account, tranName);

    }
}
