/*
 * Converts customer data between web transport shapes (WebCus, WebCusCompact, WebCustomerMetaData)
 * and business objects (CusBusiness, CusCompactBusiness, CustomerMetaDataBusiness). Each MapAsync
 * overload copies fields one by one into a destination the caller passes in, or into a new
 * instance, and returns null when the source is null. Some overloads also fetch values the source
 * cannot give directly: the accounting code, visitor guid, role and tafsil group are looked up
 * through the business layer using the context guid, transaction name and token. The
 * WebCus-to-CusBusiness path may also change a conflicting accounting code when the cache's source
 * is PDA, and it rebuilds the customer metadata. Each MapListAsync overload passes the whole
 * sequence to MapperUtilities together with this mapper, which serves as the per-item converter.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.BusinessLayer;
using System.Resources;
using System.Threading.Tasks;
using System.Threading;
using System.Collections;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;

namespace EntityCache.Mapping.BusinessMappers.Customer
{
    /// <summary>
    /// One stateless class implements nine mapping directions, so a single object can serve as the
    /// mapper for any of these type pairs. It has no fields, and every overload works only on its
    /// arguments and on static business-layer calls.
    /// </summary>
    public class CustomerMapper :
        IItemAsyncMapper<CusBusiness, WebCus>,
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
        /// Converts a <see cref="CusBusiness"/> to <see cref="WebCus"/> asynchronously. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public async Task<WebCus> MapAsync(string contextGuid, CusBusiness source, WebCus destination = null, string tranName = "", CancellationToken token = default)
        {
            // Progress marker, raised at intervals as copying goes on. The catch block logs the
            // last value reached, so an exception thrown after line = 25 but before line = 30
            // appears in the log as "CusBusiness=>web//Line:25".
            var line = 0;
            try
            {


                // A null source gives null even when the caller supplied a destination. That
                // destination object is left untouched, because only the local reference is
                // cleared.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                line = 5;


                await TafsilBusiness.GetAsync(contextGuid, EnSystem.Account, source.Guid, tranName, token);

                // A destination passed in by the caller is filled in place, so the caller's own
                // object receives the values as well as the returned reference.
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
                // The web shape holds the customer's code as read through GetCodeAsync for the
                // Accounting system, not as a plain copied field. This await can throw or be
                // cancelled partway through, leaving the destination partly filled.
                destination.LongCode = await source.GetCodeAsync(EnSystem.Accounting, tranName: tranName, token: token);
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
                // The source's Email is sent in the RSTR9 field of WebCus. The
                // WebCus-to-CusBusiness overload reads RSTR9 back into Email, so these two lines
                // must change together.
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
                // The visitor guid is resolved asynchronously from the source rather than read
                // from a stored property. The WebCus reverse mapping just copies VisitorGuid back
                // through SetVisitorGuid.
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
                // Version comes from a newly built ClientConfig's ClientVersion, not from the
                // source customer. The WebCus-to-CusBusiness overload uses this field to decide
                // where metadata is loaded from.
                destination.Version = new PacketParser.Connection.ClientConfig().ClientVersion;
                destination.ChequeBargashtiValidation = source.ChequeBargashtiValidation;
                destination.OrderTasvieTimeValidation = source.OrderTasvieTimeValidation;
                destination.RoleGuid = source.RoleGuid;
                // ClientVersion is a fixed value that does not depend on the source customer.
                destination.ClientVersion = 2;
                // When GetRoleAsync yields null, the null-conditional operator and ?? together
                // give WpRoleName an empty string instead of null.
                destination.WpRoleName = (await source.GetRoleAsync(token, tranName))?.WordPressName ?? "";

            }
            catch (OperationCanceledException)
            {
                // This catch must come before the general Exception catch.
                // OperationCanceledException derives from Exception, so otherwise a cancellation
                // would be logged as an error before being rethrown.
                throw;
            }
            catch (Exception ex)
            {

                // The error is logged with the direction tag and the progress marker, then
                // rethrown unchanged so the caller still sees the original exception and stack
                // trace.
                Serilog.Log.Error(ex, $"CusBusiness=>web//Line:{line}");
                throw;
            }
            // The normal path returns the same object that was filled: either the caller's
            // destination or the instance created above.
            return destination;


        }

        /// <summary>
        /// Converts a <see cref="CusBusiness"/> to another <see cref="CusBusiness"/> asynchronously. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public async Task<CusBusiness> MapAsync(string contextGuid, CusBusiness source, CusBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same progress-marker scheme as the web mapping, but the log tag
            // "CusBusiness=>CusBusiness" tells this copy path apart.
            var line = 0;
            try
            {

                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                line = 5;
                if (destination == null)
                {
                    // A new CusBusiness is built with the current context guid, so it belongs to
                    // the context being mapped into.
                    destination = new CusBusiness(contextGuid);
                }
                // ContextGuid is set even on a destination supplied by the caller. A business
                // object reused from another context is therefore rebound to contextGuid before
                // the other fields are copied.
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
                // The visitor guid goes through SetVisitorGuid after an asynchronous lookup on the
                // source, rather than a direct property copy like the fields around it.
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
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"CusBusiness=>CusBusiness//Line:{line}");
                throw;
            }
            return destination;


        }

        /// <summary>
        /// Converts a <see cref="WebCus"/> to <see cref="CusBusiness"/> asynchronously. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public async Task<CusBusiness> MapAsync(string contextGuid, WebCus source, CusBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Besides the numbered steps used by the other overloads, this method uses markers 100
            // to 115 around the code-conflict handling. A log such as "WebCus=>business//Line:108"
            // points to that block.
            var line = 0;
            try
            {


                if (source == null)
                {
                    destination = null;
                    return destination;
                }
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
                // The cache for this context decides whether the incoming LongCode is written to
                // the destination at all. When the source is not PDA, this overload sets no
                // accounting code.
                ClsCache cache = ClsCache.GetCache(contextGuid);
                line = 103;
                if (cache.Source == ENSource.PDA)
                {
                    line = 104;
                    // Looks up an existing tafsil account in the Account system by the code the
                    // web customer asks for. The lookup is by code, not by guid.
                    var tempTafsilByCode = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Account, source.LongCode, tranName, token);

                    line = 105;
                    // There is a conflict only when the code is already held by a different guid.
                    // Example: source.LongCode is "1001" and source.Guid is A; if "1001" belongs
                    // to a tafsil with guid B, a new code is issued, and if it belongs to A or to
                    // nobody, "1001" is kept in the else branch.
                    if (tempTafsilByCode != null && tempTafsilByCode.Guid != source.Guid)
                    {
                        line = 106;
                        // The customer's group provides the tafsil group inside which the
                        // replacement code is issued. If no group is returned, reading
                        // TafsilGroupGuid on the next step throws, and the log shows Line:107.
                        var cusGroup = await CusGroupBusiness.GetAsync(contextGuid, source.GroupGuid, token, tranName);
                        line = 107;
                        // Asks for the next free code inside the customer group's tafsil group.
                        // The result carries a value or an error, which is checked before the code
                        // is used.
                        var nextCode = await TafsilBusiness.NextCodeInGroupAsync(contextGuid, EnSystem.Account, cusGroup.TafsilGroupGuid, token, tranName);
                        line = 108;
                        // The marker is set to 108 before this check, so a failed code request is
                        // logged as Line:108 and then rethrown by the outer catch.
                        nextCode.throwExceptionIfError();
                        line = 109;
                        // The generated code replaces the requested one on the destination under
                        // the same transaction name and token.
                        await destination.SetCodeAsync(EnSystem.Accounting, nextCode.value, tranName, token);
                        line = 110;

                        // Records the replacement at Error level so it can be traced. The message
                        // holds the requested code, the conflicting tafsil's name and guid, the
                        // new code, and the current customer's guid, name and family.
                        Serilog.Log.Error("این یک خطا نیست\r\nدر مپ از WebCus به CusBusiness کد:\r\n" +
                                      $"{source.LongCode}\r\n" +
                                      $"با حساب تفصیلی:\r\n" +
                                       $"Name:{tempTafsilByCode.Name}/Guid:{tempTafsilByCode.Guid}\r\n" +
                                       "تداخل داشت به همین دلیل کد حساب را تغییر دادم..\r\n" +
                                       $"NewCode:{nextCode.value}/CurrentCusGuid:{source.Guid}/CusName:{source.Name}/CusFamily:{source.Family}/RequstedCusCode:{source.LongCode}");
                    }
                    else
                    {
                        line = 112;
                        // With no conflict, the destination takes the requested LongCode as its
                        // accounting code unchanged.
                        await destination.SetCodeAsync(EnSystem.Accounting, source.LongCode, tranName, token);
                    }
                    line = 113;
                }



                line = 114;
                line = 115;
                destination.PicFace = source.PicFace;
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
                // RSTR9 carries the email in the web shape; it is the counterpart of the
                // Email-to-RSTR9 assignment in the CusBusiness-to-WebCus overload.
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
                // Unlike the outgoing mapping, which resolves the visitor asynchronously, the web
                // shape's VisitorGuid value is taken as is.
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
                // Starts as an empty list, so if neither branch below supplies entries, the Any
                // check skips the loop.
                IEnumerable<CustomerMetaDataBusiness> metaData = new List<CustomerMetaDataBusiness>();
                // Example: a WebCus with Version 11 has its metadata read from the stored records
                // for source.Guid; with Version 12 or higher, the entries sent inside MetaDataList
                // are used instead.
                if (source.Version < 12)
                {
                    // For older clients, the payload's metadata list is not used. The entries come
                    // from storage, keyed by the customer guid in this context.
                    metaData = await CusBusiness.GetMetaDataListAsync(contextGuid, source.Guid, token);
                }
                else
                {
                    // Each incoming entry is turned into a business metadata object tied to this
                    // customer and context. ToList forces the projection to run once, so the Any
                    // check and the loop below do not build it twice. A null MetaDataList leaves
                    // metaData null.
                    metaData = source.MetaDataList?.Select(p => new CustomerMetaDataBusiness(contextGuid)
                    {
                        EntityGuid = source.Guid,
                        EntityType = EntityPart.Customer,
                        Key = p.Key,
                        Value = p.Value,
                        DataType = p.DataType,
                        ContextGuid = contextGuid,
                    }).ToList();

                }
                // Covers both a null result (no MetaDataList in the payload) and an empty one;
                // either way no detail rows are added.
                if (metaData != null && metaData.Any())
                {
                    foreach (var meta in metaData)
                    {
                        // Every field is added with data type String, whatever DataType it arrived
                        // with.
                        destination.AddDet(meta.MetaKey, meta.Value, EnDataType.String);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Logs with the "WebCus=>business" tag and the last marker, for example 113 after
                // the code block or 65 near the end, then rethrows.
                Serilog.Log.Error(ex, $"WebCus=>business//Line:{line}");
                throw;
            }
            return destination;

        }

        /// <summary>
        /// Converts a <see cref="CusBusiness"/> to <see cref="CusCompactBusiness"/> asynchronously. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public async Task<CusCompactBusiness> MapAsync(string contextGuid, CusBusiness source, CusCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Markers 250 to 254 and 2520/2521 bracket the tafsil lookup, so a failure there shows
            // up as, for example, "#Line_2520".
            int line = 0;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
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
                // The compact Code is read through the same accounting-code lookup the WebCus
                // mapping uses for LongCode.
                destination.Code = await source.GetCodeAsync(EnSystem.Accounting, tranName: tranName, token: token);
                destination.PicFace = source.PicFace;
                line = 15;
                destination.PicSign = source.PicSign;
                destination.Address1 = source.Address1; ;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                line = 20;
                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;
                destination.Zip = source.Zip;
                destination.GroupGuid = source.GroupGuid;
                // The visitor guid is resolved asynchronously from the full business object,
                // because the compact shape stores it as a plain value.
                destination.VisitorGuid = await source.GetVisitorGuidAsync(null, token, tranName);
                line = 250;
                destination.TitleGuid = source.TitleGuid;
                line = 251;
                destination.IsEtebari = source.IsEtebari;
                line = 2520;
                // Looks up the customer's tafsil account by the customer's guid, to find which
                // tafsil group the customer belongs to.
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Account, source.Guid, tranName, token);
                line = 2521;
                line = 253;
                destination.ServerStatus = source.ServerStatus;
                line = 254;
                // When no tafsil account is found, TafsilGroupGuid becomes Guid.Empty instead of
                // failing.
                destination.TafsilGroupGuid = tafsil?.TafsilGroupGuid ?? Guid.Empty;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"CusBusiness=>compact// #Line_{line}");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// Converts a <see cref="CusCompactBusiness"/> to another <see cref="CusCompactBusiness"/>.  
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public Task<CusCompactBusiness> MapAsync(string contextGuid, CusCompactBusiness source, CusCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // This method is not async. It completes synchronously and wraps its result with
            // Task.FromResult, so an exception rethrown below reaches the caller at call time, not
            // inside the returned task.
            var line = 0;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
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
                // Compact to compact copies stored values only. Code, VisitorGuid and
                // TafsilGroupGuid are taken from the source with no business-layer lookups, unlike
                // the CusBusiness-to-compact path.
                destination.Code = source.Code;
                destination.PicFace = source.PicFace;
                destination.PicSign = source.PicSign;
                line = 15;
                destination.Address1 = source.Address1; ;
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
            catch (OperationCanceledException)
            {
                //سرور این ارور را به کلاینت برنمیگرداند
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"CusCompactBusiness=>CusCompactBusiness//Line:{line}");
                throw;
            }
            return Task.FromResult(destination);
        }




        /// <summary>
        /// Converts a <see cref="WebCusCompact"/> to <see cref="CusCompactBusiness"/>. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public Task<CusCompactBusiness> MapAsync(string contextGuid, WebCusCompact source, CusCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {

            // No progress marker is kept here, so the catch below logs the exception with an empty
            // message template.
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new CusCompactBusiness(contextGuid);
                }
                // The destination is bound to the contextGuid argument, whatever context the web
                // record came from.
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
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.Special = source.Special;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                destination.Zip = source.Zip;

                // The filled destination is returned as a task that has already completed, with no
                // asynchronous work involved.
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }



        /// <summary>
        /// Converts a <see cref="CusCompactBusiness"/> to <see cref="WebCusCompact"/>. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public Task<WebCusCompact> MapAsync(string contextGuid, CusCompactBusiness source, WebCusCompact destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same synchronous pattern as the reverse compact mapping: fields are copied and the
            // result is wrapped in a task that has already completed.
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // WebCusCompact is built with no arguments and has no ContextGuid assignment
                    // here, so the contextGuid argument is not used on this path.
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
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Converts a <see cref="WebCustomerMetaData"/> to <see cref="CustomerMetaDataBusiness"/>. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public Task<CustomerMetaDataBusiness> MapAsync(string contextGuid, WebCustomerMetaData source, CustomerMetaDataBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new CustomerMetaDataBusiness(contextGuid);
                }
                // All seven metadata fields are copied directly.
                destination.Key = source.Key;
                destination.Value = source.Value;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.DataType = source.DataType;
                // ContextGuid is taken from the source entry, not from the contextGuid argument. A
                // new destination is still constructed with contextGuid before this assignment
                // overwrites it.
                destination.ContextGuid = source.ContextGuid;
                destination.MetaKey = source.MetaKey;
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }



        /// <summary>
        /// Converts a <see cref="CustomerMetaDataBusiness"/> to <see cref="WebCustomerMetaData"/>. 
        /// </summary>
        /// <param name="contextGuid"> context guid to mapp </param>
        /// <param name="source"> source instance you want to mapp it </param>
        /// <param name="destination"> destination instance  if you want </param>
        /// <returns> If source is null, returns null; otherwise mapped destination instance. if destination was null creates a new one. </returns>
        public Task<WebCustomerMetaData> MapAsync(string contextGuid, CustomerMetaDataBusiness source, WebCustomerMetaData destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebCustomerMetaData();
                }
                // The mirror of the previous overload, copying the same seven fields the other
                // way. ContextGuid again comes from the source entry.
                destination.Key = source.Key;
                destination.Value = source.Value;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.DataType = source.DataType;
                destination.ContextGuid = source.ContextGuid;
                destination.MetaKey = source.MetaKey;
                return Task.FromResult(destination);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Passes the whole sequence, this mapper and the caller's optional destination list to
        /// MapperUtilities. If that call returns a null task, ?? substitutes a completed task whose
        /// result is null, so callers can always await.
        /// </summary>
        public Task<List<WebCus>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<WebCus> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<CusBusiness, WebCus>(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<WebCus>>(null);

        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<CusBusiness, CusBusiness>(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusBusiness>>(null);

        public Task<List<CusBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCus> source, List<CusBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<WebCus, CusBusiness>(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusBusiness>>(null);

        public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<CusBusiness> source, List<CusCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<CusBusiness, CusCompactBusiness>(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusCompactBusiness>>(null);

        public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<CusCompactBusiness> source, List<CusCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<CusCompactBusiness, CusCompactBusiness>(source, contextGuid, this, destination, tranName) ?? Task.FromResult<List<CusCompactBusiness>>(null);

        /// <summary>
        /// Unlike the overloads above, this one has no ?? fallback; the null-forgiving operator
        /// only silences the compiler warning, so a null from MapperUtilities is passed back as is.
        /// </summary>
        public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusCompact> source, List<CusCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<WebCusCompact, CusCompactBusiness>(source, contextGuid, this, destination, tranName)!;

        public Task<List<WebCusCompact>> MapListAsync(string contextGuid, IEnumerable<CusCompactBusiness> source, List<WebCusCompact> destination = null, string tranName = "", CancellationToken token = default)
           => MapperUtilities.MapListAsync<CusCompactBusiness, WebCusCompact>(source, contextGuid, this, destination, tranName)!;

        public Task<List<CustomerMetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCustomerMetaData> source, List<CustomerMetaDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
       => MapperUtilities.MapListAsync<WebCustomerMetaData, CustomerMetaDataBusiness>(source, contextGuid, this, destination, tranName)!;

        public Task<List<WebCustomerMetaData>> MapListAsync(string contextGuid, IEnumerable<CustomerMetaDataBusiness> source, List<WebCustomerMetaData> destination = null, string tranName = "", CancellationToken token = default)
     => MapperUtilities.MapListAsync<CustomerMetaDataBusiness, WebCustomerMetaData>(source, contextGuid, this, destination, tranName)!;

        /// <summary>
        /// A shared, ready-made instance created when the type is initialized. Because the mapper
        /// keeps no state, concurrent callers can use it without sharing any mutable data in this
        /// class.
        /// </summary>
        public static CustomerMapper Instance { get; private set; } = new CustomerMapper();

        /// <summary>
        /// The public parameterless constructor lets callers create separate instances besides
        /// Instance; each behaves the same, since there are no fields to set up.
        /// </summary>
        public CustomerMapper()
        {
        }
    }
}
