/*
 * Brings the sanad whose Guid the old context stores as MaliyearSanadEKhtetamieGuid into the new
 * context as an inverted sanad. The method reads the old context's settings to find that Guid and
 * loads the sanad. SanadBusiness.InverseAsync then builds the new sanad as number 1 of type
 * Movaghat, dated CLSTransfer.DateStart. Two detail rows, picked by Moein Guid, are dropped when
 * their amounts match, and the result is saved under EnSystem.Transfer. Any failure is logged and
 * returned inside the ReturnedSaveFuncInfo rather than thrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {
        /// <summary>
        /// oldContextGuid is passed only to the lookups, and newContextGuid only to InverseAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferSanadEftetahiyeAsync(string oldContextGuid, string newContextGuid)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                AccGlobalSettings localSetting = await LocalSettingBusiness.GetSettingAsync(oldContextGuid);

                Guid sanadGuid = localSetting.MaliYearSettings.MaliyearSanadEKhtetamieGuid;

                SanadBusiness _sanadEFtetahieKohne = await SanadBusiness.GetAsync(oldContextGuid, sanadGuid);

                if (_sanadEFtetahieKohne == null)
                {
                    // The catch block below catches this exception, so the caller gets it inside
                    // the returned info and never as a thrown exception.
                    throw new ArgumentNullException("سند اختتامیه NULL شد");
                }
                // These row descriptions are read from the old context and passed to InverseAsync
                // along with the sanad.
                var shrhTameenAvalKol = await CLSTransfer.GetSanadEftetahieRowDesAsync(oldContextGuid);

                var _sanadEftetahieJadid = await SanadBusiness.InverseAsync(newContextGuid, _sanadEFtetahieKohne, CLSTransfer.sanad_Eftetahie_Des, CLSTransfer.DateStart.Value, 1, SanadType.Movaghat, shrhTameenAvalKol);

                var _sanadEFtetahieJadid=_sanadEftetahieJadid;

                // Each lookup takes only the first row with a matching MoeinGuid. Any further rows
                // with the same Moein stay in the sanad.
                var _sandDetSpFora = _sanadEFtetahieJadid?.ListSanad_Det?.FirstOrDefault(q => q.MoeinGuid == MoeinCoding.CLSMoeinProductEnd);
                var _sanadDetnizForoos = _sanadEFtetahieJadid?.ListSanad_Det?.FirstOrDefault(q => q.MoeinGuid == MoeinCoding.CLSMoein50);

                // Each amount is the row's Debit when that is positive, otherwise its Credit. A
                // row that was not found counts as 0.
                decimal _tarazSandDetSpForaa=0, _tarazSanadDetnizForoos=0;

                if (_sandDetSpFora != null)
                {
                    _tarazSandDetSpForaa=_sandDetSpFora.Debit >0 ?_sandDetSpFora.Debit : _sandDetSpFora.Credit;
                }

                if (_sanadDetnizForoos != null)
                {
                    _tarazSanadDetnizForoos=_sanadDetnizForoos.Debit>0 ?_sanadDetnizForoos.Debit : _sanadDetnizForoos.Credit;
                }

                // Example: a Debit of 500 on one row and a Credit of 500 on the other give 500 and
                // 500, so both rows are removed. 500 against 300 keeps both. When only one row
                // exists, it is removed only if its amount is 0.
                if(_tarazSandDetSpForaa==_tarazSanadDetnizForoos)
                {
                    if(_sandDetSpFora!=null)
                    {
                        await _sanadEFtetahieJadid.RemoveFromListSanad(_sandDetSpFora.Guid, EnSystem.Accounting);
                    }

                    if(_sanadDetnizForoos!=null)
                    {
                        await _sanadEFtetahieJadid.RemoveFromListSanad(_sanadDetnizForoos.Guid, EnSystem.Accounting);
                    }
                }

                // The cover list is built under EnSystem.Management50 and then passed into
                // SaveAsync.
                var _cv= await _sanadEFtetahieJadid.GetSanadCoverListAsync(EnSystem.Management50);

                var saveResult = await _sanadEFtetahieJadid.SaveAsync(EnSystem.Transfer, default, false, "", _cv, true,
                    new[] { new Tuple<Document, Guid>(Document.Sanad, _sanadEFtetahieJadid.Guid) });

                returnedSaveFuncInfo.AddReturnedValue(saveResult, ReturnedState.Succeed);

            }
            catch (Exception e)
            {
                // The message is empty, so the logged exception carries all the detail.
                Log.Error(e, "");
                returnedSaveFuncInfo.AddReturnedValue(e);
            }

            return returnedSaveFuncInfo;
        }


    }
}
