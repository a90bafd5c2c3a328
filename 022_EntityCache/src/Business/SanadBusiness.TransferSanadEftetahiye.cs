/*
 * Builds a new year's opening voucher by loading the old context's closing voucher, whose guid
 * comes from the old context's year settings, and inverting it into the new context. One detail
 * row is moved from one moein to another before saving, and the save is tagged as an automatic
 * opening item. Any exception, including a missing closing voucher, is logged and returned inside
 * the result rather than thrown.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Entities;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business
    {
    public partial class SanadBusiness : ISanad, EntityCache.Interfaces.ISanadBusiness
    {
        /// <summary>
        ///  تغتتاح
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferSanadEftetahiyeAsync(string oldContextGuid, string newContextGuid, string sanadDesc, DateTime? dateM, string rowDesc)
        {
            ReturnedSaveFuncInfo returned = new();
            try
            {
                var settings = await LocalSettingBusiness.GetSettingAsync(oldContextGuid);
                var sanatEftetahieGuid = settings.MaliYearSettings.MaliyearSanadEKhtetamieGuid;
                // A missing closing voucher throws here, so the catch block reports it through the
                // result.
                var sanadEfetetahi = await GetAsync(oldContextGuid, sanatEftetahieGuid) ?? throw new ArgumentNullException("سند اختتامیه NULL شد");
                var entity = (await InverseAsync(newContextGuid, sanadEfetetahi, sanadDesc, dateM, 1, SanadType.AutoFromEkhtetam, rowDesc));
                // SingleOrDefault throws if more than one row matches, and that error also ends up
                // in the result.
                var defaultRow = entity?.ListSanad_Det?.SingleOrDefault(a => a.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoeinProductEnd);

                // When no row matches, all rows are left unchanged.
                if (defaultRow != null)
                  await defaultRow.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein5);

                // The cover list built here is passed to the save below.
                var viewCover = await entity.GetSanadCoverListAsync(EnSystem.Acc);
                returned.AddReturnedValue
              (await entity.SaveAsync(EnSystem.Accounting, default, true,
              autoSanadItemsForSave: [new(PacketParser.Entities.Document.SanadEftetahi, entity.Guid)],
              lst: viewCover));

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
