/*
 * Models one salary-slip line that is stored as part of a JSON list. Deserialize attaches the
 * caller's context to every parsed row. The row's account record is then loaded lazily through
 * GetFishHesabAsync and reused by the Moein and Tafsil code getters. Rows can also be built from
 * an account record or copied from a FishDet. Debit and TmpValue are rounded on read, so
 * serialized and copied values are already rounded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser.Entities;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceDAL.Dal.Salary;

[Serializable, DoNotPruneType]
public class FishDetJson {
    /// <summary>
    /// Cache for GetFishHesabAsync; private, so it is never part of the JSON.
    /// </summary>
    private FishHesab _fishHesab;
    private short _typeAccount;
    private decimal _tmpValue;
    private decimal _debit;

    public string ContextGuid { get; set; }
    public int HesabId { get; set; }

    public decimal Debit {
        // Rounds on every read, but the unrounded value stays in the field.
        get => Utility.Utility.RoundPrice(_debit, 1);
        set => _debit = value;
    }

    /// <summary>
    /// Unlike Debit, Credit is returned exactly as stored.
    /// </summary>
    public decimal Credit { get; set; }

    public decimal TmpValue {
        get => Utility.Utility.RoundPrice(_tmpValue, 1);
        set => _tmpValue = value;
    }

    public string Description { get; set; }

    public short TypeAccount {
        get {
            // Falls back to Type only while no account type was set. For example, with Type = 2
            // and nothing assigned, the first read returns 2 and stores it, so later changes to
            // Type are ignored.
            if (_typeAccount == 0 && Type > 0)
                _typeAccount = Type;

            return _typeAccount;
        }
        set => _typeAccount = value;
    }

    public short Type { get; set; }
    public bool IsDecrease { get; set; }
    public int Privilege { get; set; }
    public decimal TotalPayable { get; set; }
    public decimal RemainingBeforeBill { get; set; }
    public DateTime StartMounthPayM { get; set; }

    public async Task<FishHesab> GetFishHesabAsync(CancellationToken token) {
        try {
            // The record is assigned only after a successful load, so a failed call leaves the
            // cache empty and the next call retries.
            _fishHesab ??= await FishHesab.GetAsync(ContextGuid, HesabId, token);
            return _fishHesab;
        } catch (Exception ex) {
            Log.Error(ex, "");
            throw;
        }
    }

    public async Task<long> GetCodeMoeinAsync(CancellationToken token) {
        try {
            var tmpFishHesab = await GetFishHesabAsync(token);

            return tmpFishHesab.CodeMoein;
        } catch (Exception ex) {
            Log.Error(ex, "");
            throw;
        }
    }

    public async Task<long> GetCodeTafsilAsync(CancellationToken token) {
        try {
            var fh = await GetFishHesabAsync(token);

            return fh.CodeTafsil;
        } catch (Exception ex) {
            Log.Error(ex, "");
            throw;
        }
    }


    public bool Taxable { get; set; }

    public bool Insurance { get; set; }

    public bool DisableCompute { get; set; }

    public string Name { get; set; } = "";
    public string Formula { get; set; } = "";

    public FishDetJson() {
    }

    /// <summary>
    /// Rows made this way have no HesabId, so GetFishHesabAsync would look up id 0.
    /// </summary>
    public FishDetJson(string contextGuid) {
        ContextGuid = contextGuid;
    }

    public FishDetJson(string contextGuid, FishHesab pFishHesab) {
        ContextGuid = contextGuid;

        HesabId = pFishHesab.Id;
        Description = pFishHesab.Description;
        TypeAccount = pFishHesab.Type;
        Name = pFishHesab.Name;
        Taxable = pFishHesab.Taxable;
        Insurance = pFishHesab.Insurance;

        TmpValue = pFishHesab.Account;

        // Account type 1 puts the amount on the credit side; any other type, including 0, puts it
        // on the debit side. The opposite side stays 0.
        if (TypeAccount == 1)
            Credit = pFishHesab.Account;
        else
            Debit = pFishHesab.Account;
    }

    public static FishDetJson FishDetToNew(string contextGuid, FishDet pFishDet) {
        // Type, Privilege, Taxable, Insurance and the payment fields are not copied and keep their
        // defaults.
        FishDetJson retVal = new(contextGuid) {
            HesabId = pFishDet.HesabId,
            Name = pFishDet.Name,
            TypeAccount = pFishDet.Type,
            Credit = pFishDet.Credit,
            Debit = pFishDet.Debit,
            TmpValue = pFishDet.TmpValue,
            Description = pFishDet.Description,
            IsDecrease = pFishDet.IsDecrease
        };

        return retVal;
    }

    public static List<FishDetJson> Deserialize(string jsonString, string contextGuid) {
        List<FishDetJson> retVal = new();
        try {
            // A JSON literal null yields an empty list instead of null.
            retVal = JsonConvert.DeserializeObject<List<FishDetJson>>(jsonString) ?? new List<FishDetJson>();

            foreach (var fishDetJson in retVal)
                fishDetJson.ContextGuid = contextGuid;
        } catch (Exception ex) {
            // If parsing fails, the error is logged and the empty list created above is returned,
            // not an exception.
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return retVal;
    }

    /// <summary>
    /// Public properties are written through their getters, so Debit and TmpValue are saved rounded
    /// and ContextGuid is included.
    /// </summary>
    public static string Serialize(List<FishDetJson> listGharardadDet) {
        return JsonConvert.SerializeObject(listGharardadDet);
    }
}
