/*
 * Reads customers by name, user name, e-mail, detail code or Guid, saves single items or
 * sequences, and reassigns groups, all through the Acc_ModelContext returned for the transaction
 * name. Read methods map the entity to CusBusiness through the nested mapper, log and rethrow
 * errors, and dispose the context only when tranName is empty. Write methods record failures in a
 * ReturnedSaveFuncInfo and leave the context open. A single mapper instance backs all three
 * mapping properties and converts CusBusiness or WebCus into Customer and Customer back into
 * CusBusiness. Along the way it normalizes nulls, empty strings and empty Guids.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    partial class CustomerPersistenceRepository : PersistenceDetailRepository<CusBusiness, Customer>, ICustomerRepository
    {
        #region Properties
        /// <summary>
        /// Dispose sets this once so that repeat calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// All three mapping properties return the same Mapper instance, so once Dispose clears it
        /// they all return null.
        /// </summary>
        public override IItemAsyncMapper<Customer, CusBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CusBusiness, Customer> MapToDatabase => Mapper;
        public override IItemMapper<Customer, CusBusiness> MapFromDatabase_noneAsync => Mapper;

        /// <summary>
        /// The nested mapper has no fields of its own, so one instance can serve every call made on
        /// the repository.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        #endregion

        #region Constuctors

        /// <summary>
        /// The ContextHolder is passed to the base class, and no other setup happens here.
        /// </summary>
        internal CustomerPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        #endregion

        #region GetByNameAsync
        /// <summary>
        /// بازیابی یک سطر از جدول مشتریان بر مبنای نام و فامیل
        /// </summary>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<CusBusiness> GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // Finds a customer with this first and last name whose Guid differs from guid, so
                // passing a record's own Guid looks only for other customers with the same name.
                // For example, editing customer X returns null unless some other row has the same
                // Name and Family.
                return await MapFromDatabase.MapAsync(ContextGuid,
                    await dbcontext.Customers.FirstOrDefaultAsync(x => x.Name == firstName && x.Family == lastName && x.Guid != guid, token),
                    tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context fetched without a transaction name is disposed here. A named context
                // stays alive for later work in the same transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        #endregion

        #region CheckUserNameAsync

        /// <summary>
        /// بررسی وجود یک نام کاربری در جدول مشتریان
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<bool> CheckUserNameAsync(Guid guid, string userName, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // A row with the same user name but a different Guid means the name is taken. The
                // record's own row is excluded, so re-saving a customer with an unchanged user
                // name still passes.
                var res = await dbcontext.Customers.FirstOrDefaultAsync(x => x.User == userName && x.Guid!=guid, token);

                // Returns true when the user name is free: no other row gives null and therefore
                // true, while one other owner gives false.
                return (res == null);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }


        #endregion

        #region GetByEmailAsync
        /// <summary>
        /// بازیابی یک سطر از جدول مشتریان بر مبنای ایمیل
        /// </summary>
        /// <param name="email"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<CusBusiness> GetByEmailAsync(string email, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // When no Email matches, FirstOrDefaultAsync yields null and the mapper passes
                // that on as a null CusBusiness.
                return await MapFromDatabase.MapAsync(ContextGuid,
                    await dbcontext.Customers.FirstOrDefaultAsync(x => x.Email == email, token), tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }


        #endregion

        #region GetAsync
        /// <summary>
        /// دسترسی به یک سطر از جدول مشتریان بر مبنای کد 
        /// </summary>
        /// <param name="code"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<CusBusiness> GetAsync(long code, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // The code lives on the related Tafsil row, so the filter goes through
                // x.Tafsil.Code, and Include loads that row together with the customer. The
                // Customer-to-CusBusiness map copies no Tafsil fields.
                return await MapFromDatabase.MapAsync(ContextGuid,
                    await dbcontext.Customers.Include(p => p.Tafsil).FirstOrDefaultAsync(x => x.Tafsil.Code == code, token), tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        #endregion

        #region GetFromDatabaseAsync

        /// <summary>
        /// بازیابی اطلاعات مشتری از بانک اطلاعاتی
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<CusBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                // The lookup is by Guid, and a missing row maps to null.
                return await MapFromDatabase.MapAsync(ContextGuid, await dbcontext.Customers.FirstOrDefaultAsync(x => x.Guid == guid, token), tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        #endregion

        #region SaveAsync
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CusBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            // Writes need a named transaction. An empty name throws before the try, so it never
            // becomes an error entry in ret.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using JaegerMonitor monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {

                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                // No destination is passed, so the business object is mapped into a new Customer
                // entity. This step also awaits GetVisitorGuidAsync to fill VisitorGuid.
                var newItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                // Modified is restamped after mapping, which replaces the value copied from
                // item.Modified.
                newItem.Modified = DateTime.Now;
                // AddOrUpdateAsync is keyed by the entity's Guid, and its outcome is merged into
                // ret.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(newItem, newItem.Guid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        #region SaveRangeAsync
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Items are saved one at a time, in order, and the loop stops at the first save
                // that leaves ret with an error. For example, with items A, B and C where B fails,
                // C is never saved, while A has already gone to the shared transaction context. A
                // null items throws inside the try and becomes an error entry.
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion

        #region GetByUserNameAsync
        public async Task<CusBusiness> GetByUserNameAsync(string userName, string pass, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            Acc_ModelContext dbcontext;

            var context = await dbContext.GetContextAsync(tranName);
            dbcontext = (Acc_ModelContext)context;

            try
            {
                // User name and password are compared exactly as given against the stored columns,
                // and no match returns null. The mapper stores an empty User as null, so rows
                // saved through it never match an empty userName.
                return await MapFromDatabase.MapAsync(ContextGuid,
                    await dbcontext.Customers.FirstOrDefaultAsync(x => x.User == userName && x.Password == pass, token), tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }

        }
        #endregion

        #region UpdateGroupAsync
        public async Task<ReturnedSaveFuncInfo> UpdateGroupAsync(IEnumerable<Guid> customerGuids, Guid groupGuid, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                var context = await dbContext.GetContextAsync(tranName);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                // Each Guid is queried separately, and SingleOrDefaultAsync throws if more than
                // one row has that Guid, sending the whole loop to the catch. Missing Guids are
                // skipped, and found rows get the new group and are marked with Update. Modified
                // and ServerStatus are left unchanged.
                foreach (var temp in customerGuids)
                {
                    var c = await dbcontext.Customers.SingleOrDefaultAsync(x => x.Guid == temp, token);
                    if (c != null)
                    {
                        c.GroupGuid = groupGuid;
                        dbcontext.Update(c);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
            try
            {
                // Dispose does its work only once, and later calls return at this check.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // Clearing Mapper makes MapFromDatabase, MapToDatabase and
                // MapFromDatabase_noneAsync return null from now on.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                Log.Error(ex, "");
            }

        }
        #endregion

        #region mapper
        /// <summary>
        /// Maps three ways: CusBusiness to Customer when saving, WebCus to Customer, and Customer
        /// to CusBusiness when reading. The two maps into Customer differ only in two fields.
        /// VisitorGuid is awaited from CusBusiness but copied from WebCus, and PhoneNumbers is
        /// copied only from CusBusiness.
        /// </summary>
        class mapper : IItemAsyncMapper<CusBusiness, Customer>, IItemAsyncMapper<WebCus, Customer>, IItemAsyncMapper<Customer, CusBusiness>, IItemMapper<Customer, CusBusiness>
        {
            public async Task<Customer> MapAsync(string contextGuid, CusBusiness source, Customer destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();

                try
                {
                    // A null source returns null even when a destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A supplied destination entity is overwritten field by field, and otherwise a
                    // new Customer is created.
                    if (destination == null)
                        destination = new Customer();
                    destination.FullName = source.FullName;
                    destination.Address1 = source.Address1;
                    destination.Address2 = source.Address2;
                    destination.CodeMeli = source.CodeMeli;
                    destination.Company = source.Company;
                    destination.Date = source.Date;
                    // Optional text columns such as Description, EghtesadiNo, Location, Password,
                    // the pictures and Zip receive an empty string instead of null.
                    destination.Description = source.Description ?? "";
                    destination.EghtesadiNo = source.EghtesadiNo ?? "";
                    destination.Etebar = source.Etebar;
                    destination.EtebarCheck = source.EtebarCheck;
                    destination.Family = source.Family;
                    destination.IdPath = source.IdPath;
                    // Guid.Empty becomes null, so no area reference is stored. For example,
                    // AreaGuid = Guid.Empty stores null, and any other Guid is kept. Source is
                    // already known not to be null at this point.
                    destination.AreaGuid = source?.AreaGuid == Guid.Empty ? null : source.AreaGuid;
                    destination.IsBazaryab = source.IsBazaryab;
                    destination.IsSupervisor = source.IsSupervisor;
                    destination.IsEtebari = source.IsEtebari;
                    destination.Job = source.Job;
                    destination.Location = source.Location ?? "";
                    destination.Name = source.Name;
                    destination.Password = source.Password ?? "";
                    destination.PicFace = source.PicFace ?? "";
                    destination.PicSign = source.PicSign ?? "";
                    destination.Email = source.Email;
                    // Email and User take the opposite rule from the text columns above: an empty
                    // value is stored as null. For example, an Email of "" is written as null.
                    if (string.IsNullOrEmpty(destination.Email))
                        destination.Email = null;
                    destination.SupervisorGuid = source.SupervisorGuid;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.User = source.User;
                    if (string.IsNullOrEmpty(destination.User))
                        destination.User = null;
                    destination.Zip = source.Zip ?? "";
                    destination.CustType = source.CustType;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupGuid = source.GroupGuid;
                    // VisitorGuid is awaited from the business object instead of copied, which
                    // makes this the only awaited step in the map.
                    destination.VisitorGuid = await source.GetVisitorGuidAsync(null, token, tranName);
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
                    destination.TaxType = source.TaxType;
                    destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                    destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                    // RoleGuid follows the same rule as AreaGuid, so Guid.Empty is stored as null.
                    destination.RoleGuid = source?.RoleGuid == Guid.Empty ? null : source.RoleGuid;
                    // Only this overload copies PhoneNumbers. The WebCus overload leaves whatever
                    // the destination already held.
                    destination.PhoneNumbers = source.PhoneNumbers;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// Applies the same normalizations as the CusBusiness overload, but runs synchronously
            /// and wraps the result in Task.FromResult. VisitorGuid is copied directly from the
            /// source.
            /// </summary>
            public Task<Customer> MapAsync(string contextGuid, WebCus source, Customer destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Customer();
                    destination.FullName = source.FullName;
                    destination.Address1 = source.Address1;
                    destination.Address2 = source.Address2;
                    destination.CodeMeli = source.CodeMeli;
                    destination.Company = source.Company;
                    destination.Date = source.Date;
                    destination.Description = source.Description ?? "";
                    destination.EghtesadiNo = source.EghtesadiNo ?? "";
                    destination.Etebar = source.Etebar;
                    destination.EtebarCheck = source.EtebarCheck;
                    destination.Family = source.Family;
                    destination.IdPath = source.IdPath;
                    destination.AreaGuid = source?.AreaGuid == Guid.Empty ? null : source.AreaGuid;
                    destination.IsBazaryab = source.IsBazaryab;
                    destination.IsSupervisor = source.IsSupervisor;
                    destination.IsEtebari = source.IsEtebari;
                    destination.Job = source.Job;
                    destination.Location = source.Location ?? "";
                    destination.Name = source.Name;
                    destination.Password = source.Password ?? "";
                    destination.PicFace = source.PicFace ?? "";
                    destination.PicSign = source.PicSign ?? "";
                    destination.Email = source.Email;
                    if (string.IsNullOrEmpty(destination.Email))
                        destination.Email = null;
                    destination.SupervisorGuid = source.SupervisorGuid;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.User = source.User;
                    if (string.IsNullOrEmpty(destination.User))
                        destination.User = null;
                    destination.Zip = source.Zip ?? "";
                    destination.CustType = source.CustType;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.GroupGuid = source.GroupGuid;
                    destination.VisitorGuid = source.VisitorGuid;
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
                    destination.TaxType = source.TaxType;
                    destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                    destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                    destination.RoleGuid = source?.RoleGuid == Guid.Empty ? null : source.RoleGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<CusBusiness> MapAsync(string contextGuid, Customer source, CusBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // Reading needs no awaits, so the async form wraps the same synchronous Map that
                // MapFromDatabase_noneAsync exposes.
                return Task.FromResult(Map(contextGuid, source, destination, tranName, token));
            }
            public CusBusiness Map(string contextGuid, Customer source, CusBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A new CusBusiness is built with the context Guid. A supplied destination
                    // also has its ContextGuid reassigned just below.
                    if (destination == null)
                        destination = new CusBusiness(contextGuid);

                    // ChangeStatus None marks the freshly loaded object as unmodified.
                    destination.ChangeStatus = EntityChangeSt.None;
                    destination.ContextGuid = contextGuid;
                    destination.FullName = source.FullName;
                    destination.Address1 = source.Address1;
                    destination.Address2 = source.Address2;
                    destination.CodeMeli = source.CodeMeli;
                    destination.Company = source.Company;
                    destination.Date = source.Date;
                    // Text fields come back exactly as stored, so empty strings written on save
                    // are not turned back into null.
                    destination.Description = source.Description;
                    destination.EghtesadiNo = source.EghtesadiNo;
                    destination.Etebar = source.Etebar;
                    destination.EtebarCheck = source.EtebarCheck;
                    destination.Family = source.Family;
                    destination.IdPath = source.IdPath;
                    // This reverses the save-side rule: a null or empty AreaGuid comes back as
                    // Guid.Empty, and any other stored value is kept.
                    destination.AreaGuid = (source?.AreaGuid ?? Guid.Empty) == Guid.Empty ? Guid.Empty : source.AreaGuid;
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
                    // VisitorGuid goes through SetVisitorGuid here, the counterpart of the
                    // GetVisitorGuidAsync read on the save side.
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
                    destination.TaxType = source.TaxType;
                    destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                    destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                    // RoleGuid is copied as stored, without the null-to-empty conversion applied
                    // to AreaGuid.
                    destination.RoleGuid = source.RoleGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// The list forms pass the whole sequence and this mapper to the MapListAsync
            /// extension, one overload for each source element type.
            /// </summary>
            public Task<List<Customer>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<Customer> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
            public Task<List<Customer>> MapListAsync(string contextGuid, IEnumerable<WebCus> source, List<Customer> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
            public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<Customer> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion
    }
}
