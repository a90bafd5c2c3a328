/*
 * Converts customer records between the business model, its compact form, the web transfer types
 * and customer metadata. One stateless mapper class implements nine typed mapping interfaces. Each
 * single-item MapAsync returns null for a null source, fills a caller's destination or creates a
 * new one, and copies fields. Some directions also await lookups for the tafsil code, visitor
 * guid, role or tafsil group. Each MapListAsync hands the sequence and this mapper to
 * MapperUtilities.MapListAsync. Failures are logged through Serilog and rethrown, often with a
 * progress marker showing roughly where the mapping stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Customer
{
    /// <summary>
    /// Implementing every direction on one class lets callers hold a single object for all customer
    /// conversions. Each interface pairs a MapAsync for one item with a MapListAsync for sequences,
    /// and the overload is chosen by the static types of source and destination.
    /// </summary>
    public class CustomerMapper : IItemAsyncMapper<CusBusiness, WebCus>,
                                             IItemAsyncMapper<CusBusiness, CusBusiness>,
                                             IItemAsyncMapper<WebCus, CusBusiness>,
                                             IItemAsyncMapper<CusBusiness, CusCompactBusiness>,
                                             IItemAsyncMapper<CusCompactBusiness, CusCompactBusiness>,
                                             IItemAsyncMapper<WebCusCompact, CusCompactBusiness>,
                                             IItemAsyncMapper<CusCompactBusiness, WebCusCompact>,
                                             IItemAsyncMapper<CustomerMetaDataBusiness, WebCustomerMetaData>,
                                             IItemAsyncMapper<WebCustomerMetaData, CustomerMetaDataBusiness>
    {
        /// <summary>
        /// Shared instance created when the type is first used; the setter is private, so only this
        /// class could replace it. The class declares no fields, so concurrent callers share no
        /// mutable state through it.
        /// </summary>
        public static CustomerMapper Instance { get; private set; } = new CustomerMapper();

        /// <summary>
        /// Builds a WebCus from a business customer. Besides plain copies it awaits the business
        /// object's code lookup, visitor guid and role, so one call can await several lookups.
        /// Cancellation surfaces as OperationCanceledException and is rethrown without being
        /// logged.
        /// </summary>
        public async Task<WebCus> MapAsync(string contextGuid, CusBusiness source, WebCus destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Progress marker written into the error log. The logged number is the last marker
            // reached before the exception, so 0 means the failure came before any copying, and 30
            // means the failure came between the IsBazaryab and SupervisorGuid assignments.
            int line = 0;
            try
            {
                // A null source yields a null result instead of an exception, and any destination
                // passed in is discarded.
                if (source == null) { destination = null; return destination; }
                line = 5;
                await TafsilBusiness.GetAsync(contextGuid, EnSystem.TafsilSystem, source.Guid, tranName, token);
                // Reusing a caller's object updates it in place; fields this method does not
                // assign keep whatever values they already had.
                if (destination == null)
                {
                    destination = new WebCus();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Family = source.Family;
                line = 10;
                destination.Status = source.Status;
                // The web type carries the code as LongCode. It is read through the business
                // object's async code lookup under the tafsil helper system, not from a stored
                // field.
                destination.LongCode = await source.GetCodeAsync(EnSystem.Helper_TafsilGuid, tranName, token);

                destination.Special = source.Special;
                destination.PicFace = source.PicFace;
                line = 15;

                destination.PicSign = source.PicSign;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.CodeMeli = source.CodeMeli;
                line = 20;

                destination.Company = source.Company;
                destination.Date = source.Date;
                destination.Description = source.Description;
                destination.EghtesadiNo = source.EghtesadiNo;
                line = 25;

                destination.Etebar = source.Etebar;
                destination.EtebarCheck = source.EtebarCheck;
                destination.IdPath = source.IdPath;
                destination.AreaGuid = source.AreaGuid;

                destination.IsBazaryab = source.IsBazaryab;
                line = 30;

                destination.IsSupervisor = source.IsSupervisor;
                destination.Job = source.Job;
                destination.Location = source.Location;
                destination.Password = source.Password;

                // Email travels in the web type's RSTR9 field. The WebCus-to-business mapper reads
                // RSTR9 back into Email, so both sides must change together.
                destination.RSTR9 = source.Email;
                line = 50;
                destination.SupervisorGuid = source.SupervisorGuid;
                destination.FullName = source.FullName;
                destination.User = source.User;
                destination.Zip = source.Zip;
                destination.CustType = source.CustType;
                line = 55;
                destination.TafsilLevel = source.TafsilLevel;
                destination.GroupGuid = source.GroupGuid;
                // The visitor guid comes from an async getter that takes null first and the
                // transaction name last, an argument order unlike the other lookups here.
                destination.VisitorGuid = await source.GetVisitorGuidAsync(null, token, tranName);
                
                destination.TitleGuid = source.TitleGuid;
                destination.ServerStatus = source.ServerStatus;
                line = 60;
                destination.DeliveryDate = source.DeliveryDate;

                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                line = 65;

                destination.BPercent = source.BPercent;
                destination.InPlacePayment = source.InPlacePayment;
                destination.IsEtebari = source.IsEtebari;
                destination.TaxType = source.TaxType;
                // Version is stamped from the running client configuration, not copied from the
                // source. The reverse mapper compares an incoming Version against 12 to decide
                // where customer metadata comes from.
                destination.Version = new ClientConfig().ClientVersion;
                destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                destination.RoleGuid = source.RoleGuid;
                // ClientVersion is the constant 1 for every customer mapped here, whatever the
                // source holds.
                destination.ClientVersion = 1;

                CustomerRoleBusiness role = await source.GetRoleAsync(token, tranName);
                // A customer with no role falls back to Price1. Otherwise the role's price type is
                // used, so a role with PriceType Price2 yields DefPrice Price2.
                destination.DefPrice = role?.PriceType ?? EnPriceType.Price1;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Records the direction and the last marker, then rethrows so the caller still
                // receives the original exception. The cancellation clause above keeps cancelled
                // work out of the error log.
                Log.Error(ex, $"CusBusiness=>web//Line:{line}");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// Delegates the whole sequence to the shared helper with this mapper as the item
        /// converter. If the helper returns a null task, a completed task holding null is returned
        /// instead, so awaiting the result never dereferences a null task.
        /// </summary>
        public Task<List<WebCus>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<WebCus> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<WebCus>>(null);
        }

        /// <summary>
        /// Copies one business customer into another, either as a fresh clone or to refresh an
        /// existing object. The visitor guid is resolved asynchronously from the source; everything
        /// else is a direct copy.
        /// </summary>
        public async Task<CusBusiness> MapAsync(string contextGuid, CusBusiness source, CusBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            int line = 0;
            try
            {
                if (source == null) { destination = null; return destination; }
                line = 5;
                if (destination == null)
                {
                    // A new destination is constructed in the caller's context.
                    destination = new CusBusiness(contextGuid);
                }
                // ContextGuid is assigned even on a reused destination, so the result always
                // belongs to the contextGuid argument, not to the source's context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                line = 10;
                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.Status = source.Status;
                destination.IdPath = source.IdPath;

                line = 15;
                destination.PicFace = source.PicFace;
                destination.PicSign = source.PicSign;
                destination.Address1 = source.Address1;

                line = 20;
                destination.Address2 = source.Address2;
                destination.CodeMeli = source.CodeMeli;
                destination.Company = source.Company;
                destination.Date = source.Date;

                line = 25;
                destination.Description = source.Description;
                destination.EghtesadiNo = source.EghtesadiNo;
                destination.Etebar = source.Etebar;
                destination.EtebarCheck = source.EtebarCheck;

                line = 30;
                destination.AreaGuid = source.AreaGuid;
                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;

                destination.Job = source.Job;
                destination.Location = source.Location;

                line = 35;
                destination.Password = source.Password;
                destination.Email = source.Email;
                line = 50;
                destination.SupervisorGuid = source.SupervisorGuid;
                destination.FullName = source.FullName;
                destination.User = source.User;
                destination.Zip = source.Zip;
                destination.CustType = source.CustType;
                line = 55;

                destination.TafsilLevel = source.TafsilLevel;
                destination.GroupGuid = source.GroupGuid;
                // The resolved visitor guid is stored through SetVisitorGuid rather than a
                // property assignment.
                destination.SetVisitorGuid(await source.GetVisitorGuidAsync(null, token, tranName));
                destination.TitleGuid = source.TitleGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                line = 60;

                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                line = 65;

                destination.BPercent = source.BPercent;
                destination.InPlacePayment = source.InPlacePayment;
                destination.IsEtebari = source.IsEtebari;
                destination.TaxType = source.TaxType;
                destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                destination.RoleGuid = source.RoleGuid;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Same log-and-rethrow pattern as the other mappers, tagged with this direction.
                Log.Error(ex, $"CusBusiness=>CusBusiness//Line:{line}");
                throw;
            }
            return destination;
        }
        /// <summary>
        /// List form of the business-to-business copy, with the same null-task fallback as the
        /// other list methods.
        /// </summary>
        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusBusiness>>(null);
        }
        /// <summary>
        /// Turns an incoming web customer into a business customer. It copies fields, settles the
        /// tafsil code when the context's cache source is Sepidar, and adds metadata details. The
        /// metadata comes from storage or from the payload, depending on the payload's Version.
        /// </summary>
        public async Task<CusBusiness> MapAsync(string contextGuid, WebCus source, CusBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            int line = 0;
            try
            {
                if (source == null) { destination = null; return destination; }
                line = 5;
                if (destination == null)
                {
                    destination = new CusBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Name = source.Name;
                line = 100;
                destination.Family = source.Family;
                line = 101;
                destination.IdPath = source.IdPath;
                destination.Status = source.Status;
                line = 102;
                // The context cache decides whether code reconciliation runs. For any other source
                // value this method assigns no code at all.
                var cach = ClsCache.GetCache(contextGuid);
                line = 103;
                if (cach.Source == ENSource.Sepidar)
                {
                    line = 104;
                    // Looks up an existing tafsil by the requested LongCode to find out whether
                    // that code is already taken.
                    var tempTafsilByCode = await TafsilBusiness.GetAsync(contextGuid, EnSystem.TafsilSystem, source.LongCode, tranName, token);
                    line = 105;
                    // A conflict counts only when the code belongs to a different record. If
                    // LongCode 1001 is held by another tafsil, a replacement code is taken from
                    // the customer's group. If 1001 is unused or already belongs to this
                    // customer's Guid, 1001 is kept.
                    if (tempTafsilByCode != null && tempTafsilByCode.Guid != source.Guid)
                    {
                        line = 106;
                        // The customer's group supplies the tafsil group in which the replacement
                        // code is allocated.
                        var cusGroup = await CusGroupBusiness.GetAsync(contextGuid, source.GroupGuid, token, tranName);
                        line = 107;
                        var nextCode = await TafsilBusiness.NextCodeInGroupAsync(contextGuid, EnSystem.TafsilSystem, cusGroup.TafsilGroupGuid, token, tranName);
                        line = 108;
                        // An error result from the code allocator throws here, so the mapping
                        // fails instead of storing an unusable code. The catch below then logs
                        // marker 108.
                        nextCode.throwExceptionIfError();
                        line = 109;
                        // The replacement code is stored on the destination, not the requested
                        // LongCode, so the saved customer can differ in code from the payload.
                        await destination.SetCodeAsync(EnSystem.Helper_TafsilGuid, nextCode.value, tranName, token);
                        line = 110;
                        // Logged at Error level although the conflict was handled. The entry
                        // records the requested code, the conflicting tafsil's name and guid, the
                        // new code and the customer's identity, so the reassignment can be traced
                        // later.
                        Log.Error($"این یک خطا نیست\r\nدر مپ از WebCus به CusBusiness کد:\r\n{source.LongCode}\r\nبا حساب تفصیلی:\r\nName:{tempTafsilByCode.Name}/Guid:{tempTafsilByCode.Guid}\r\nتداخل داشت به همین دلیل کد حساب را تغییر دادم..\r\nNewCode:{nextCode.value}/CurrentCusGuid:{source.Guid}/CusName:{source.Name}/CusFamily:{source.Family}/RequstedCusCode:{source.LongCode}");
                    }
                    else
                    {
                        line = 112;
                        // No conflict, so the requested code is stored as given.
                        await destination.SetCodeAsync(EnSystem.Helper_TafsilGuid, source.LongCode, tranName, token);
                    }
                    line = 113;
                }
                line = 114;
                line = 115;
                destination.PicFace = source.PicFace;
                // Markers restart at 15 after 115. A logged 15 to 65 from this direction refers to
                // the assignments below, not to the blocks with the same numbers in the other
                // mappers.
                line = 15;
                destination.PicSign = source.PicSign;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.CodeMeli = source.CodeMeli;
                destination.Company = source.Company;
                line = 20;
                destination.Date = source.Date;
                destination.Description = source.Description;
                destination.EghtesadiNo = source.EghtesadiNo;
                destination.Etebar = source.Etebar;
                line = 25;
                destination.EtebarCheck = source.EtebarCheck;
                destination.AreaGuid = source.AreaGuid;
                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;
                line = 30;
                destination.Job = source.Job;
                destination.Location = source.Location;
                destination.Password = source.Password;
                // Reads the email back out of RSTR9, mirroring the business-to-web mapper.
                destination.Email = source.RSTR9;
                destination.SupervisorGuid = source.SupervisorGuid;
                destination.FullName = source.FullName;
                line = 50;
                destination.User = source.User;
                destination.Zip = source.Zip;
                destination.CustType = source.CustType;
                destination.TafsilLevel = source.TafsilLevel;
                destination.GroupGuid = source.GroupGuid;
                line = 55;
                // Unlike the business-to-business copy, the visitor guid is taken directly from
                // the payload field without any lookup.
                destination.SetVisitorGuid(source.VisitorGuid);
                destination.TitleGuid = source.TitleGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                line = 60;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.BPercent = source.BPercent;
                destination.InPlacePayment = source.InPlacePayment;
                line = 65;
                destination.IsEtebari = source.IsEtebari;
                destination.Status = source.Status;
                destination.TaxType = source.TaxType;
                destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                destination.RoleGuid = source.RoleGuid;

                // Starts as an empty list, so the branch below always replaces it before use.
                IEnumerable<CustomerMetaDataBusiness> metaData = new List<CustomerMetaDataBusiness>();
                // For Version below 12, metadata is read from storage by the customer's Guid and
                // the payload list is ignored. From 12 up, the payload's MetaDataList is
                // converted, with each entry tagged as Customer metadata for this Guid and
                // context. For example, Version 11 loads stored metadata, while Version 12 uses
                // the payload.
                if (source.Version < 12)
                    metaData = await CusBusiness.GetMetaDataListAsync(contextGuid, source.Guid, token);
                else
                    metaData = source.MetaDataList?.Select(p => new CustomerMetaDataBusiness(contextGuid)
                    {
                        EntityGuid = source.Guid,
                        EntityType = EntityPart.Customer,
                        Key = p.Key,
                        Value = p.Value,
                        DataType = p.DataType,
                        ContextGuid = contextGuid
                    })?.ToList();

                // A null MetaDataList makes metaData null through the null-conditional chain, so
                // no details are added. An empty list also adds nothing.
                if (metaData != null)
                    if (metaData.Any())
                    {
                        foreach (var item in metaData)
                        {
                            // Each entry becomes a detail on the destination, keyed by its MetaKey
                            // and carrying its Value.
                            destination.AddDet(item.MetaKey, item.Value);
                        }
                    }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // The log tag names this direction, and the marker pinpoints the block reached.
                Log.Error(ex, $"WebCus=>business//Line:{line}");
                throw;
            }
            return destination;
        }
        /// <summary>
        /// List form of the web-to-business conversion, with the same null-task fallback.
        /// </summary>
        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCus> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusBusiness>>(null);
        }

        /// <summary>
        /// Builds the compact business form from a full customer. Code comes from the async code
        /// lookup, the visitor guid from the async getter, and TafsilGroupGuid from the tafsil
        /// record found by the customer's Guid.
        /// </summary>
        public async Task<CusCompactBusiness> MapAsync(string contextGuid, CusBusiness source, CusCompactBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            int line = 0;
            try
            {
                if (source == null) { destination = null; return destination; }
                line = 5;
                if (destination == null)
                {
                    destination = new CusCompactBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Name = source.Name;
                line = 10;
                destination.Family = source.Family;
                destination.Status = source.Status;
                destination.Code = await source.GetCodeAsync(EnSystem.Helper_TafsilGuid, tranName, token);

                destination.PicFace = source.PicFace;
                line = 15;
                destination.PicSign = source.PicSign;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                line = 20;
                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;
                destination.Zip = source.Zip;
                destination.GroupGuid = source.GroupGuid;
                destination.VisitorGuid = await source.GetVisitorGuidAsync(null, token, tranName);
                // The distinct markers 250, 251, 2520, 2521, 253 and 254 narrow a logged failure
                // to a single statement around the tafsil lookup.
                line = 250;
                destination.TitleGuid = source.TitleGuid;
                line = 251;
                destination.IsEtebari = source.IsEtebari;
                line = 2520;
                // A customer with no tafsil record gets Guid.Empty as its tafsil group instead of
                // an exception. The value is held in a local and assigned after ServerStatus.
                var accountGuid = (await TafsilBusiness.GetAsync(contextGuid, EnSystem.TafsilSystem, source.Guid, tranName, token))?.TafsilGroupGuid ?? Guid.Empty;
                line = 2521;
                line = 253;
                destination.ServerStatus = source.ServerStatus;
                line = 254;
                destination.TafsilGroupGuid = accountGuid;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, $"CusBusiness=>compact// #Line_{line}");
                throw;
            }
            return destination;
        }
        public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<CusCompactBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusCompactBusiness>>(null);
        }
        /// <summary>
        /// Copy between compact objects is synchronous and returned through Task.FromResult.
        /// Nothing is awaited, and ContextGuid again comes from the argument rather than the
        /// source.
        /// </summary>
        public Task<CusCompactBusiness> MapAsync(string contextGuid, CusCompactBusiness source, CusCompactBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            int line = 0;
            try
            {
                // A null source returns an already completed task holding null.
                if (source == null) { destination = null; return Task.FromResult<CusCompactBusiness>(destination); }
                line = 5;
                if (destination == null)
                {
                    destination = new CusCompactBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Name = source.Name;
                line = 10;
                destination.Family = source.Family;
                destination.Status = source.Status;
                // Code and Account are copied as stored values here; no lookup runs, unlike the
                // full-to-compact mapper.
                destination.Code = source.Code;

                destination.PicFace = source.PicFace;
                destination.PicSign = source.PicSign;
                line = 15;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;
                line = 20;
                destination.Zip = source.Zip;
                destination.GroupGuid = source.GroupGuid;
                destination.VisitorGuid = source.VisitorGuid;
                destination.TitleGuid = source.TitleGuid;
                line = 25;
                destination.IsEtebari = source.IsEtebari;
                destination.Account = source.Account;
                destination.ServerStatus = source.ServerStatus;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Logs the last marker for this copy and rethrows.
                Log.Error(ex, $"CusCompactBusiness=>CusCompactBusiness//Line:{line}");
                throw;
            }
            return Task.FromResult<CusCompactBusiness>(destination);
        }

        /// <summary>
        /// List form of the compact copy, with the same null-task fallback.
        /// </summary>
        public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<CusCompactBusiness> source, List<CusCompactBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusCompactBusiness>>(null);
        }

        /// <summary>
        /// Converts a web compact customer into the compact business form synchronously. It sets no
        /// progress marker and has no cancellation clause, so a failure is logged with an empty
        /// message and only the exception shows which assignment failed.
        /// </summary>
        public Task<CusCompactBusiness> MapAsync(string contextGuid, WebCusCompact source, CusCompactBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult<CusCompactBusiness>(destination); }
                if (destination == null)
                {
                    destination = new CusCompactBusiness(contextGuid);
                }
                // ContextGuid comes from the argument, because the web compact type has no context
                // of its own.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.Status = source.Status;
                destination.Code = source.Code;

                destination.PicFace = source.PicFace;
                destination.PicSign = source.PicSign;

                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;

                destination.GroupGuid = source.GroupGuid;
                destination.VisitorGuid = source.VisitorGuid;
                destination.TitleGuid = source.TitleGuid;
                destination.IsEtebari = source.IsEtebari;
                destination.Account = source.Account;
                destination.ServerStatus = source.ServerStatus;
                // Account and TafsilGroupGuid are taken straight from the payload, with no tafsil
                // lookup.
                destination.TafsilGroupGuid = source.TafsilGroupGuid;

                // Special is copied in both compact conversions with the web type, but not by the
                // compact-to-compact copy above.
                destination.Special = source.Special;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                destination.Zip = source.Zip;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult<CusCompactBusiness>(destination);

        }

        /// <summary>
        /// Unlike the earlier list methods, this returns the helper's task as is, without a
        /// null-task fallback.
        /// </summary>
        public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusCompact> source, List<CusCompactBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Mirror of the previous method, with the same field set in the opposite direction. A
        /// field added to the compact web type normally needs a line in both methods.
        /// </summary>
        public Task<WebCusCompact> MapAsync(string contextGuid, CusCompactBusiness source, WebCusCompact destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult<WebCusCompact>(destination); }
                if (destination == null)
                {
                    destination = new WebCusCompact();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.Status = source.Status;
                destination.Code = source.Code;

                destination.PicFace = source.PicFace;
                destination.PicSign = source.PicSign;

                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;

                destination.GroupGuid = source.GroupGuid;
                destination.VisitorGuid = source.VisitorGuid;
                destination.TitleGuid = source.TitleGuid;
                destination.IsEtebari = source.IsEtebari;
                destination.Account = source.Account;
                destination.ServerStatus = source.ServerStatus;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;

                destination.Special = source.Special;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                destination.Zip = source.Zip;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult<WebCusCompact>(destination);

        }
        /// <summary>
        /// Returns the helper's task directly, like the other compact web list method.
        /// </summary>
        public Task<List<WebCusCompact>> MapListAsync(string contextGuid, IEnumerable<CusCompactBusiness> source, List<WebCusCompact> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }
        /// <summary>
        /// Copies web metadata into a business metadata object. ContextGuid is copied from the
        /// source object; the contextGuid argument is used only to construct a new destination.
        /// </summary>
        public Task<CustomerMetaDataBusiness> MapAsync(string contextGuid, WebCustomerMetaData source, CustomerMetaDataBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null)
                {
                    destination = new CustomerMetaDataBusiness(contextGuid);
                }
                destination.Key = source.Key;
                destination.Value = source.Value;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.DataType = source.DataType;
                destination.ContextGuid = source.ContextGuid;
                // MetaKey is copied alongside Key so that both survive the conversion, since the
                // web-to-customer mapper adds details by MetaKey.
                destination.MetaKey = source.MetaKey;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// List form for web metadata, returning the helper's task without a fallback.
        /// </summary>
        public Task<List<CustomerMetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCustomerMetaData> source, List<CustomerMetaDataBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Reverse metadata conversion over the same seven fields, with ContextGuid again taken
        /// from the source object.
        /// </summary>
        public Task<WebCustomerMetaData> MapAsync(string contextGuid, CustomerMetaDataBusiness source, WebCustomerMetaData destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null)
                {
                    destination = new WebCustomerMetaData();
                }

                destination.Key = source.Key;
                destination.Value = source.Value;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.DataType = source.DataType;
                destination.ContextGuid = source.ContextGuid;
                destination.MetaKey = source.MetaKey;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// List form for business metadata, handled by the same shared helper with this mapper as
        /// the converter.
        /// </summary>
        public Task<List<WebCustomerMetaData>> MapListAsync(string contextGuid, IEnumerable<CustomerMetaDataBusiness> source, List<WebCustomerMetaData> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
