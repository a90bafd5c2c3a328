using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Accounting.Setting;
using EntityCache.Business.Customers.Freehold;
using EntityCache.Business.Customers.Kharid;
using EntityCache.Business.Document;
using EntityCache.Business.Setting.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Librarries;
using EntityCache.Librarries.Service.Accounting;
using EntityCache.Librarries.Sharesholders;
using Newtonsoft.Json;
using PacketParser.Attributes;
using PacketParser.BusinessLayer;
using PacketParser.CacheManagement;
using PacketParser.Database.Accounting;
using PacketParser.Database.Accounting.KTables.Remote;
using PacketParser.Database.Aksesuar;
using PacketParser.Database.Azad.CreteriaBases;
using PacketParser.Database.Azad.Tables.CacheTableLayers;
using PacketParser.Database.Azad.Tables.CacheTableLayers.Remote.Remote;
using PacketParser.Database.Commands;
using PacketParser.Database.Commands.CommandExecuters;
using PacketParser.Database.Commands.CommandSynchronizers;
using PacketParser.Database.Commands.Remote;
using PacketParser.Database.Customers.Core.Remote;
using PacketParser.Database.Documents;
using PacketParser.Database.Freehold.Tables;
using PacketParser.Database.Maliyat;
using PacketParser.Database.Setting;
using PacketParser.Database.Setting.Core.Remote;
using PacketParser.DefaultConsts;
using PacketParser.DefaultConsts.CacheExtensions.Core.Accounting;
using PacketParser.DefaultConsts.Dependency;
using PacketParser.DefaultConsts.Dependency.Accounting.Core;
using PacketParser.DefaultConsts.Dependency.Accounting.Core.Enums;
using PacketParser.DefaultConsts.Dependency.Accounting.Part;
using PacketParser.DefaultConsts.Dependency.Accounting.Sanad;
using PacketParser.DefaultConsts.Dependency.Document.DOLD;
using PacketParser.DefaultConsts.Dependency.Document.Unit;
using PacketParser.DefaultsCoding;
using PacketParser.DefaultsCoding.Base;
using PacketParser.EntityManagement;
using PacketParser.EntityManagement.Accounting;
using PacketParser.EntityManagement.Accounting.Document;
using PacketParser.EntityManagement.Aksesuar;
using PacketParser.EntityManagement.ApiCallers;
using PacketParser.EntityManagement.Base;
using PacketParser.EntityManagement.Customers;
using PacketParser.EntityManagement.Customers.Freehold;
using PacketParser.EntityManagement.Document.DOLD;
using PacketParser.EntityManagement.Document.Unit;
using PacketParser.EntityManagement.Sharesholders;
using PacketParser.EntityManagement.Synchronization;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Sanad;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Sanads;
using PacketParser.Enums.Accounting.Sanad;
using PacketParser.Enums.General.ApiActionType;
using PacketParser.Enums.Setting.Core;
using PacketParser.Helpers;
using PacketParser.Interfaces;
using PacketParser.Interfaces.Entities;
using PacketParser.Interfaces.Entities.NorneNix;
using PacketParser.Interfaces.IPaper;
using PacketParser.Interfaces.LazyOne;
using PacketParser.IPaper;
using PacketParser.IPaper.Enums;
using PacketParser.Models.Accounting.SanadModel;
using PacketParser.Models.Sanad;
using PacketParser.Models.Sanad.SanadModel;
using PacketParser.Models.Synchronization;
using PacketParser.Models.Views;
using PacketParser.Services;
using PacketParser.Settings.Accounting;
using PacketParser.SharedACC.Entities;
using PacketParser.SharedACC.Entities.Base;
using PacketParser.SharedACC.Entities.Results;
using PacketParser.Synchronization.Sending;
using PacketParser.Utilities;
using PacketParser.Utilities.SubSystemConfigs;
using Serilog;
using SignalRCoreConnection.ServerMethodCall.GeneralMethods;
using System;
using System.Linq;
using System.Threading.Tasks;
using IxmeNixReport;

namespace EntityCache.Business
    {
    public partial class SanadBusiness : ISanad, EntityCache.Interfaces.ISanadBusiness
    {
        /// <summary>
        ///  تغتتاح
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferSanadEftetahiyeAsync(string oldContextGuid, string newContextGuid, string sanadDesc, DateTime? dateM, string rowDesc)
        {
            // Never throws. Every failure is logged and returned inside the result, so callers
            // must check it.
            ReturnedSaveFuncInfo returned = new();
            try
            {
                var settings = await LocalSettingBusiness.GetSettingAsync(oldContextGuid);
                // The guid read from the old year's settings is the closing voucher's, which is
                // reversed below.
                var sanatEftetahieGuid = settings.MaliYearSettings.MaliyearSanadEKhtetamieGuid;
                // A missing closing voucher throws here, and the catch turns that into an error
                // result.
                var sanadEfetetahi = await GetAsync(oldContextGuid, sanatEftetahieGuid) ?? throw new ArgumentNullException("سند اختتامیه NULL شد");
                // The reversed voucher is built in the new year's context, so it is saved there
                // rather than in the old year.
                var entity = (await InverseAsync(newContextGuid, sanadEfetetahi, sanadDesc, dateM, 1, SanadType.AutoFromEkhtetam, rowDesc));
                // SingleOrDefault throws if more than one row carries the closing-stock account.
                // The result is null if there is no such row or InverseAsync returned nothing.
                var defaultRow = entity?.ListSanad_Det?.SingleOrDefault(a => a.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoeinProductEnd);

                // With no closing-stock row, the voucher is saved unchanged.
                if (defaultRow != null)
                  await defaultRow.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein5);

                // The covers are built after the account change so they include the moved row. If
                // InverseAsync returned null, this call throws and the catch handles it.
                var viewCover = await entity.GetSanadCoverListAsync(EnSystem.Acc);
                // The history entry marks the new voucher as the new year's opening voucher.
                returned.AddReturnedValue
              (await entity.SaveAsync(EnSystem.Accounting,
              systemHistories: [new(PacketParser.Entities.Document.SanadEftetahi, entity.Guid)],
              remoteCovers: viewCover));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }
            return returned;
        }
    }
}
