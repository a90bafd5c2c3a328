/*
 * Stores and loads customer records in a SQLite database for the business layer, converting
 * between the CusBusiness objects callers use and the Customer rows the connection reads and
 * writes. A nested mapper copies fields in both directions and serves as both MapFromDatabase and
 * MapToDatabase. Every lookup queries for a matching row and maps it into a fresh CusBusiness
 * carrying the repository's ContextGuid, yielding null when nothing matches. Most methods throw
 * ObjectDisposedException once IsDisposed is set, and catch other errors, log them and return
 * null, false or a result object holding the exception. Deletes and group updates wait on the
 * shared Locks.DbSemaphore, and the save, save-result and delivery overrides delegate to the base
 * class, retrying after a one-second pause while tryCount allows.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    partial class CustomerPersistenceRepository : PersistenceDetailRepository<CusBusiness, Customer>, ICustomerRepository
    {        

        /// <summary>
        /// Each map property starts with its own instance of the nested mapper, which implements
        /// both directions. Both properties are settable, so either can be replaced, and every
        /// lookup below goes through MapFromDatabase.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<Customer, CusBusiness> MapFromDatabase { get; set; } = new mapper();
        public override PacketParser.Mapping.IItemAsyncMapper<CusBusiness, Customer> MapToDatabase { get; set; } = new mapper();
        /// <summary>
        /// Field-by-field converter between CusBusiness and Customer. Both MapAsync overloads copy
        /// the same set of properties, so a field added in one direction needs adding in the other
        /// too. Neither overload awaits anything, so both complete synchronously.
        /// </summary>
        private class mapper :
        PacketParser.Mapping.IItemAsyncMapper<CusBusiness, Customer>,
        PacketParser.Mapping.IItemAsyncMapper<Customer, CusBusiness>
        {
        #region PacketParser.Mapping.IItemAsyncMapper<ObjectClass1, ObjectClass2, TypeClass>
        /// <summary>
        /// Turns a business object into a database row. A null source gives null, whatever
        /// destination was passed. Otherwise the given destination is overwritten in place, or a
        /// new Customer is created. Errors are logged rather than thrown, so the caller can get
        /// back a destination that was only partly filled.
        /// </summary>
        public async Task<Customer> MapAsync(string contextGuid, CusBusiness source, Customer destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                }
                else
                {
                    if (destination is null)
                    {
                        destination = new Customer();
                    }
                    #region Sets
                    destination.Address1 = source.Address1;
                    destination.Address2 = source.Address2;
                    destination.CodeMeli = source.CodeMeli;
                    destination.Company = source.Company;
                    destination.Date = source.Date;
                    destination.DefPrice = source.DefPrice;
                    destination.Description = source.Description;
                    destination.EghtesadiNo = source.EghtesadiNo;
                    destination.Etebar = source.Etebar;
                    destination.EtebarCheck = source.EtebarCheck;
                    destination.Family = source.Family;
                    destination.IdPath = source.IdPath;
                    destination.IsBazaryab = source.IsBazaryab;
                    destination.IsSupervisor = source.IsSupervisor;
                    destination.IsEtebari = source.IsEtebari;
                    destination.Job = source.Job;
                    destination.Location = source.Location;
                    destination.Name = source.Name;
                    destination.Password = source.Password;
                    destination.PicFace = source.PicFace;
                    destination.PicSign = source.PicSign;
                    destination.Email = source.Email;
                    destination.SupervisorGuid = source.SupervisorGuid;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.User = source.User;
                    destination.Zip = source.Zip;
                    destination.CustType = source.CustType;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupGuid = source.GroupGuid;
                    // Unlike the plain copies around it, the visitor guid is read through
                    // GetVisitorGuid with a null first argument and the transaction name. The
                    // reverse overload writes it back with SetVisitorGuid.
                    destination.VisitorGuid = source.GetVisitorGuid(null, tranName);
                    destination.BPercent = source.BPercent;
                    destination.InPlacePayment = source.InPlacePayment;
                    destination.TitleGuid = source.TitleGuid;
                    destination.TafsilLevel = source.TafsilLevel;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.PhoneNumbers = source.PhoneNumbers;
                    destination.RoleGuid = source.RoleGuid;
                    destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                    destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                    destination.FullName = source.FullName;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }
        /// <summary>
        /// Turns a database row into a business object. Null in gives null out. A missing
        /// destination is created with contextGuid, while an existing one is reused and
        /// overwritten. As in the other direction, errors are logged and whatever was filled so far
        /// is returned.
        /// </summary>
        public async Task<CusBusiness> MapAsync(string contextGuid, Customer source, CusBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                }
                else
                {
                    if (destination is null)
                    {
                        destination = new CusBusiness(contextGuid);
                    }
                    // Assigned even when the caller supplied the destination, so a reused object
                    // always ends up tied to the context passed to this call.
                    destination.ContextGuid = contextGuid;
                    #region Sets
                    destination.Address1 = source.Address1;
                    destination.Address2 = source.Address2;
                    destination.CodeMeli = source.CodeMeli;
                    destination.Company = source.Company;
                    destination.Date = source.Date;
                    destination.DefPrice = source.DefPrice;
                    destination.Description = source.Description;
                    destination.EghtesadiNo = source.EghtesadiNo;
                    destination.Etebar = source.Etebar;
                    destination.EtebarCheck = source.EtebarCheck;
                    destination.Family = source.Family;
                    destination.IdPath = source.IdPath;
                    destination.IsBazaryab = source.IsBazaryab;
                    destination.IsSupervisor = source.IsSupervisor;
                    destination.IsEtebari = source.IsEtebari;
                    destination.Job = source.Job;
                    destination.Location = source.Location;
                    destination.Name = source.Name;
                    destination.Password = source.Password;
                    destination.PicFace = source.PicFace;
                    destination.PicSign = source.PicSign;
                    destination.Email = source.Email;
                    destination.SupervisorGuid = source.SupervisorGuid;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.User = source.User;
                    destination.Zip = source.Zip;
                    destination.CustType = source.CustType;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupGuid = source.GroupGuid;
                    destination.SetVisitorGuid(source.VisitorGuid);
                                        destination.BPercent = source.BPercent;
                    destination.InPlacePayment = source.InPlacePayment;
                    destination.TitleGuid = source.TitleGuid;
                    destination.TafsilLevel = source.TafsilLevel;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.PhoneNumbers = source.PhoneNumbers;
                    destination.RoleGuid = source.RoleGuid;
                    destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                    destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                    destination.FullName = source.FullName;
                    #endregion
                    // Set after every copy, so the returned object reports None as its change
                    // state, whatever the property assignments above did to it.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }
        /// <summary>
        /// List form of the mapping, passing this mapper and the arguments to
        /// MapperUtilities.MapListAsync. The token is not forwarded.
        /// </summary>
        public Task<List<Customer>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<Customer> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<Customer> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        #endregion

    }    
        
        /// <summary>
        /// All state, including the connection and context, is held by the base repository.
        /// </summary>
        public CustomerPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Looks for another customer with the same first and last name. The guid argument is
        /// excluded, so a customer being edited does not match itself. Returns null when none is
        /// found or the query fails.
        /// </summary>
        public async Task<CusBusiness> GetByNameAsync(string firstName, string lastName, Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = await AsyncConnection.Table<Customer>().FirstOrDefaultAsync(x => x.Name == firstName && x.Family == lastName && x.Guid != guid);
                    // Mapping a null row yields null. So when no customer matched, the new
                    // CusBusiness passed as the destination is dropped and null is returned.
                    return await MapFromDatabase.MapAsync(ContextGuid, ret, new CusBusiness(ContextGuid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }

        }

        /// <summary>
        /// Returns true when no row other than the one with this guid uses the user name. For
        /// example, keeping a name that only this customer already has still returns true. A failed
        /// query returns false, so an error reads the same as a taken name.
        /// </summary>
        public async Task<bool> CheckUserNameAsync(Guid guid, string userName, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    return null == (await AsyncConnection.Table<Customer>().FirstOrDefaultAsync(x => x.User == userName && x.Guid != guid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }

        }

        /// <summary>
        /// Returns the first customer whose Email equals the argument exactly, or null when none
        /// matches or the query throws.
        /// </summary>
        public async Task<CusBusiness> GetByEmailAsync(string email, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = await AsyncConnection.Table<Customer>().FirstOrDefaultAsync(x => x.Email == email);
                    return await MapFromDatabase.MapAsync(ContextGuid, ret, new CusBusiness(ContextGuid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }

        }

        /// <summary>
        /// Looks a customer up by the Code of its matching Acc_Tafsil row rather than by guid.
        /// </summary>
        public async Task<CusBusiness> GetAsync(long code, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try

                {
                    // Raw SQL joining Acc_Customer to Acc_Tafsil on Guid and filtering on
                    // Acc_Tafsil.Code. The single ? placeholder is bound to ContextGuid in the
                    // QueryAsync call below.
                    var query = "SELECT ? as ContextGuid," +
                        "SELECT Acc_Customer.[Guid], Acc_Customer.[FullName], Acc_Customer.[Address1], Acc_Customer.[Address2], Acc_Customer.[CodeMeli], Acc_Customer.[Company], Acc_Customer.[Date], Acc_Customer.[DefPrice], Acc_Customer.[Description], Acc_Customer.[EghtesadiNo], Acc_Customer.[Etebar], Acc_Customer.[EtebarCheck], Acc_Customer.[Family], Acc_Customer.[IdPath], Acc_Customer.[IsBazaryab], Acc_Customer.[IsSupervisor], Acc_Customer.[IsEtebari], Acc_Customer.[Job], Acc_Customer.[Location], Acc_Customer.[Name], Acc_Customer.[Password], Acc_Customer.[PicFace], Acc_Customer.[PicSign], Acc_Customer.[Rdate1], Acc_Customer.[RDate2], Acc_Customer.[RDate3], Acc_Customer.[Rdate4], Acc_Customer.[RDate5], Acc_Customer.[RSTR1], Acc_Customer.[RSTR10], Acc_Customer.[RSTR2], Acc_Customer.[RSTR3], Acc_Customer.[RSTR4], Acc_Customer.[RSTR5], Acc_Customer.[RSTR6], Acc_Customer.[RSTR7], Acc_Customer.[RSTR8], Acc_Customer.[RSTR9], Acc_Customer.[SupervisorGuid], Acc_Customer.[Special], Acc_Customer.[Status], Acc_Customer.[User], Acc_Customer.[Zip], Acc_Customer.[CustType], Acc_Customer.[Modified], Acc_Customer.[SerializedData], Acc_Customer.[GroupGuid] " +
                        ", Acc_Customer.[VisitorGuid], Acc_Customer.[BPercent], Acc_Customer.[InPlacePayment], Acc_Customer.[TitleGuid], Acc_Customer.[TafsilLevel], Acc_Customer.[ServerStatus], Acc_Customer.[DeliveryDate], Acc_Customer.[DeliveryId], Acc_Customer.[DeliveryMessage], Acc_Customer.[DeliveryShortMessage], Acc_Customer.[HostRefrenced], " +
                        "Acc_Tafsil.Code, Acc_Tafsil.Account " +
                        "FROM[dbo].[Acc_Customer] " +
                        "inner join Acc_Tafsil on Acc_Customer.Guid = Acc_Tafsil.Guid" +
                        string.Format("WHERE Acc_Tafsil.Code={0}", code);

                    var ret = await AsyncConnection.QueryAsync<Customer>(query, ContextGuid);
                    // Only the first row is mapped. The ?. makes a null result list map to null,
                    // just as an empty list does.
                    return await MapFromDatabase.MapAsync(ContextGuid, ret?.FirstOrDefault(), new CusBusiness(ContextGuid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads the customer row whose Guid matches as a business object, or null if it is absent
        /// or the query fails.
        /// </summary>
        public async Task<CusBusiness> GetFromDatabaseAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = await AsyncConnection.Table<Customer>().FirstOrDefaultAsync(x => x.Guid == guid);
                    return await MapFromDatabase.MapAsync(ContextGuid, ret, new CusBusiness(ContextGuid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public async Task<string> GetNextCodeAsync(Guid groupGuid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    return "0";
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Deletes each item's row by Guid while holding Locks.DbSemaphore. Rows deleted before a
        /// failure stay deleted, and a retry walks the whole list again. With tryCount 2 there are
        /// at most three attempts: 2 retries with 1, 1 retries with 0, and at 0 the exception is
        /// logged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<CusBusiness> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            await Locks.DbSemaphore.WaitAsync();
            // Tracks whether this call still owns the semaphore. The catch block may already have
            // released it to retry, and this flag makes the finally block release it only when
            // that has not happened.
            bool held = true;
            try
            {

                foreach (var item in items)
                {
                    await AsyncConnection.Table<Customer>().DeleteAsync(x => x.Guid == item.Guid);
                }
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    // Released before the retry, which takes the semaphore again.
                    Locks.DbSemaphore.Release();
                    held = false;
                    await Task.Delay(1000);
                    // The retry's result becomes this call's result. This frame's finally block
                    // then runs with held false.
                    return await DeleteRangeAsync(items, --tryCount, tranName);
                }

                // After the final attempt the exception is only logged, so the returned info is
                // empty whether or not the deletes succeeded.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                if (held)
                    Locks.DbSemaphore.Release();
            }

            return new ReturnedSaveFuncInfo();
        }

        /// <summary>
        /// Finds the customer whose User and Password both equal the arguments exactly. Returns
        /// null when there is no match or the query fails.
        /// </summary>
        public async Task<CusBusiness> GetByUserNameAsync(string userName, string pass, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = await AsyncConnection.Table<Customer>().FirstOrDefaultAsync(x => x.User == userName && x.Password == pass);
                    return await MapFromDatabase.MapAsync(ContextGuid, ret, new CusBusiness(ContextGuid));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }



        /// <summary>
        /// Wraps the base SaveRangeAsync and adds its result to a fresh ReturnedSaveFuncInfo. On an
        /// exception it waits a second and calls itself with tryCount lowered by one, as long as
        /// tryCount was not negative. Starting at 2, the attempts run with 2, 1, 0 and -1, four in
        /// all, before the last exception is logged and added to the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusBusiness> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var val = await base.SaveRangeAsync(items, tryCount, tranName);
                    ret.AddReturnedValue(val);
                }
                catch (Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SaveRangeAsync(items, --tryCount, tranName);
                    }
                    // The disposed flag is written into the log text alongside the exception.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"IsDisposed:{IsDisposed}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Delegates to the base SetSaveResultAsync. Cancellation is rethrown at once and never
        /// retried. Any other exception triggers the same one-second retry loop as SaveRangeAsync,
        /// and once the retries run out, an info built from the exception is returned.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse res, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    return await base.SetSaveResultAsync(res, token, tryCount, tranName);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SetSaveResultAsync(res, token, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        /// <summary>
        /// Passes a delivery record to the base SetDeliveryAsync under the same rules: cancellation
        /// propagates, and other errors retry after a second while tryCount is at least zero. The
        /// ret created up front is only used when every attempt has failed, to carry the last
        /// exception.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {

                    return await base.SetDeliveryAsync(del, token, tryCount, tranName);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SetDeliveryAsync(del, token, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    return ret;
                }
            }
        }

        /// <summary>
        /// Moves the listed customers to groupGuid inside one transaction on the connection,
        /// holding Locks.DbSemaphore for the whole run. Guids for which base.GetAsync finds nothing
        /// are skipped. Any exception is logged and added to the returned info, and the finally
        /// block releases the semaphore in every case.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateGroupAsync(IEnumerable<Guid> customerGuids, Guid groupGuid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            var res = new ReturnedSaveFuncInfo();
            await Locks.DbSemaphore.WaitAsync();
            try
            {
                await AsyncConnection.RunInTransactionAsync(async tran =>
                {
                    foreach (var guid in customerGuids)
                    {
                        var customer = await base.GetAsync(guid, tranName);
                        if (customer is object)
                        {
                            customer.GroupGuid = groupGuid;
                            tran.Update(guid);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                Locks.DbSemaphore.Release();
            }
            return res;
        }

        /// <summary>
        /// Checked at the start of most methods here; only this class can set it.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Does nothing when the repository is already flagged as disposed; otherwise it hands
        /// disposal to the base class. Any exception from base.Dispose is swallowed, so this method
        /// never throws.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                base.Dispose();
            }
            catch { }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<bool> CheckUserNameAsync(Guid guid, string userName, CancellationToken token, string tranName = null) => CheckUserNameAsync(guid, userName, tranName);
        public Task<CusBusiness> GetAsync(long code, CancellationToken token, string tranName = null) => GetAsync(code, tranName);
        public Task<CusBusiness> GetByEmailAsync(string email, CancellationToken token, string tranName = null) => GetByEmailAsync(email, tranName);
        public Task<CusBusiness> GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName = null) => GetByNameAsync(firstName, lastName, guid, tranName);
        public Task<CusBusiness> GetByUserNameAsync(string userName, string pass, CancellationToken token, string tranName = null) => GetByUserNameAsync(userName, pass, tranName);
        public Task<CusBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null) => GetFromDatabaseAsync(guid, tranName);
        public Task<ReturnedSaveFuncInfo> UpdateGroupAsync(IEnumerable<Guid> customerGuids, Guid groupGuid, CancellationToken token, string tranName = null) => UpdateGroupAsync(customerGuids, groupGuid, tranName);

        /// <summary>
        /// The database repository keeps no cache of its own, so there is nothing to clear here.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName) { }

        /// <summary>
        /// Looks a customer up by CodeMeli. Null, empty or whitespace-only codes return null
        /// without touching the database. A found row is mapped, a missing one returns null
        /// directly, and query errors are logged and return null. The token is accepted but not
        /// passed to the query.
        /// </summary>
        public async Task<CusBusiness> GetByNationalCodeAsync(string nationalCode, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            if (string.IsNullOrWhiteSpace(nationalCode))
                return null;
            try
            {
                var ret = await AsyncConnection.Table<Customer>().FirstOrDefaultAsync(x => x.CodeMeli == nationalCode);
                return ret == null ? null : await MapFromDatabase.MapAsync(ContextGuid, ret, new CusBusiness(ContextGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

    }
}
