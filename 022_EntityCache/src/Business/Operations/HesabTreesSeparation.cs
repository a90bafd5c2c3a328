/*
 * Splits a flat sequence of WebHesabTree records into three business-object lists by level: Kol,
 * Moein and Tafsil. The async factory builds an instance and fills the lists in one pass, sending
 * each record to the builder for its level. Any GardeshTafsili rows a record carries get stamped
 * with that record's TafsilGuid. All built objects share the instance's ContextGuid. Builders log
 * and return null, or for Kol a result carrying the exception, instead of throwing, and the public
 * list properties filter those nulls out.
 */
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Operations
{
    public class HesabTreesSeparation : IHasContext
    {
        List<EntityCache.Business.Accounting.KolBusiness> _listKol;
        List<EntityCache.Business.Accounting.TafsilBusiness> _listTafsil;
        List<EntityCache.Business.Accounting.MoeinBusiness> _listMoein;
        /// <summary>
        /// Each getter returns a new list with null entries removed, so failed builds never reach
        /// callers and edits to the returned list leave internal state alone; it yields null if the
        /// lists were never created, as after the public constructor alone.
        /// </summary>
        public List<EntityCache.Business.Accounting.KolBusiness> ListKol { get => _listKol?.Where(p => p != null)?.ToList(); }
        public List<EntityCache.Business.Accounting.TafsilBusiness> ListTafsil { get => _listTafsil?.Where(p => p != null)?.ToList(); }
        public List<EntityCache.Business.Accounting.MoeinBusiness> ListMoein { get => _listMoein?.Where(p => p != null)?.ToList(); }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Returns null when an exception escapes construction or list creation, so callers must
        /// check for null; the ReturnedSaveFuncInfo from CreateListsAsync is not passed back.
        /// </summary>
        public static async Task<HesabTreesSeparation> GetFactoryAsync(string contextGuid, IEnumerable<WebHesabTree> lstWebHesabtree)
        {
            try
            {
                HesabTreesSeparation cls = new HesabTreesSeparation(contextGuid, lstWebHesabtree);
                await cls.CreateListsAsync(contextGuid, lstWebHesabtree);
                return cls;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }
        /// <summary>
        /// The arguments are not used here; ContextGuid is assigned inside CreateListsAsync, which
        /// the factory calls right after.
        /// </summary>
        private HesabTreesSeparation(string contextGuid, IEnumerable<WebHesabTree> lstWebHesabtree)
        {

        }
        /// <summary>
        /// Only the context is set; the three lists stay null until CreateListsAsync runs.
        /// </summary>
        public HesabTreesSeparation(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Recreates all three lists, so each call replaces earlier contents; a null input leaves
        /// them empty and returns an informational message rather than an error.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> CreateListsAsync(string contextGuid,IEnumerable<WebHesabTree> lstWebHesabtree)
        {
            // Records the stage reached, so the catch log shows whether the failure came from the
            // level dispatch (1) or from GardeshTafsili stamping (2 or 3).
            int line = 0;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Must run before the builders, because they read this.ContextGuid rather than the
                // parameter.
                ContextGuid = contextGuid;
                _listKol = new List<EntityCache.Business.Accounting.KolBusiness>();
                _listMoein = new List<EntityCache.Business.Accounting.MoeinBusiness>();
                _listTafsil = new List<EntityCache.Business.Accounting.TafsilBusiness>();
                if (lstWebHesabtree == null)
                    return ret.AddInformation("list is null");
                foreach (var webHesabTreeItem in lstWebHesabtree)
                {
                    line = 1;
                    switch (webHesabTreeItem.Level)
                    {
                        case ENHesabLevel.Kol:
                            var kolObj = await CreateKolObjectAsync(webHesabTreeItem, contextGuid);
                            // The Kol result, including any exception it captured, is merged into
                            // the overall return; its value is added even when null and is later
                            // dropped by ListKol.
                            ret.AddReturnedValue(kolObj);
                            _listKol.Add(kolObj.value);
                            break;
                        case ENHesabLevel.Moein:
                            _listMoein.Add(this.CreateMoeinObject(webHesabTreeItem));
                            break;
                        case ENHesabLevel.Tafsil:
                            _listTafsil.Add(this.CreateTafsilObject(webHesabTreeItem));
                            break;
                        // None and End records produce no object, but their GardeshTafsili rows
                        // are still stamped below.
                        case ENHesabLevel.None:
                            break;
                        case ENHesabLevel.End:
                            break;
                    }
                    // Runs for every level, copying the record's TafsilGuid onto each of its
                    // movement rows in place.
                    if (webHesabTreeItem.GardeshTafsili != null)
                    {
                        foreach (var gardeshTafsilItem in webHesabTreeItem.GardeshTafsili)
                        {
                            line = 2;
                            gardeshTafsilItem.TafsilGuid = webHesabTreeItem.TafsilGuid;
                            line = 3;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop; objects already built stay in the lists and the
                // partial result is returned.
                Log.Error(ex, $"line:{line}");
            }
            return ret;
        }
        async Task<List<GardeshTafsilBusiness>> CreateListGardeshTafsilAsync(List<GardeshTafsil> gardeshTafsili)
        {
            try
            {
                // A default token never signals cancellation, so the mapping runs to completion.
                CancellationToken cancellationToken = new CancellationToken();
                if (gardeshTafsili == null)
                    return null;
                // Maps into a fresh list using the instance's ContextGuid; a mapping exception is
                // logged and null is returned, the same as for null input.
                return await GardeshTafsilMapper.Instance.MapListAsync(ContextGuid, gardeshTafsili, new List<GardeshTafsilBusiness>(), "", cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }
        Accounting.TafsilBusiness CreateTafsilObject(WebHesabTree webHesabTreeItem)
        {
            try
            {
                // Tafsil objects take their Guid from TafsilGuid rather than Guid and their code
                // from Code parsed as long; Modified is the local build time and ServerStatus is
                // SaveUpdated.
                return new Accounting.TafsilBusiness(this.ContextGuid)
                {
                    Guid = webHesabTreeItem.TafsilGuid,
                    Description = webHesabTreeItem.Description ?? "",
                    HType = webHesabTreeItem.HType,
                    Modified = DateTime.Now,
                    Name = webHesabTreeItem.Name,
                    Status = webHesabTreeItem.Status,
                    System = webHesabTreeItem.System,
                    TafsilGroupGuid = webHesabTreeItem.TafsilGroupGuid,
                    DateM = webHesabTreeItem.DateM,
                    SerializedData = webHesabTreeItem.SerializedData,
                    ServerStatus = ServerStatusForClient.SaveUpdated,
                    Code = webHesabTreeItem.Code.ParseToLong()
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }
        Accounting.MoeinBusiness CreateMoeinObject(WebHesabTree webHesabTreeItem)
        {
            try
            {
                // Moein objects take their code from CodeMoein parsed as long and link to their
                // parent through KolGuid.
                return new Accounting.MoeinBusiness(this.ContextGuid)
                {
                    Guid = webHesabTreeItem.Guid,
                    Account = webHesabTreeItem.Account,
                    Description = webHesabTreeItem.Description ?? "",
                    Mahiat = webHesabTreeItem.Mahiat,
                    Modified = DateTime.Now,
                    Name = webHesabTreeItem.Name,
                    Status = webHesabTreeItem.Status,
                    System = webHesabTreeItem.System,
                    KolGuid = webHesabTreeItem.KolGuid,
                    Peygiri = webHesabTreeItem.Peygiri,
                    Tedadi = webHesabTreeItem.Tedadi,
                    DateM = webHesabTreeItem.DateM,
                    ServerStatus = ServerStatusForClient.SaveUpdated,
                    Code = webHesabTreeItem.CodeMoein.ParseToLong()
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }
        async Task<ReturnedSaveFuncInfoWithValue<Accounting.KolBusiness>> CreateKolObjectAsync(WebHesabTree webHesabTreeItem, string contextGuid)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Accounting.KolBusiness>() ;
            try
            {
                // Kol objects take their code from CodeKol parsed as int, unlike Moein and Tafsil,
                // which parse to long.
                ret.value = new Accounting.KolBusiness(this.ContextGuid)
                {
                    Guid = webHesabTreeItem.Guid,
                    Account = webHesabTreeItem.Account,
                    Code = webHesabTreeItem.CodeKol.ParseToInt(),
                    Description = webHesabTreeItem.Description ?? "",
                    Modified = DateTime.Now,
                    Name = webHesabTreeItem.Name,
                    Status = webHesabTreeItem.Status,
                    System = webHesabTreeItem.System,
                    DateM = webHesabTreeItem.DateM,
                    ServerStatus = ServerStatusForClient.SaveUpdated
                };
                // The group link is set through SetGroupGuid for the Hesabdari system instead of
                // as an initializer property, so a failure here still leaves the built object in
                // value.
                ret.value.SetGroupGuid(EnSystem.Hesabdari, webHesabTreeItem.GroupGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is attached to the result so CreateListsAsync can merge it; value
                // is null if the initializer itself threw.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
