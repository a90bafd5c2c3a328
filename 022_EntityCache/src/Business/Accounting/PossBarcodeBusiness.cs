/*
 * Collects the barcode formats configured on banks and finds which bank-type detail accounts
 * accept a given barcode. GetAllPatternsAsync asks BankBusiness only for banks flagged with a cash
 * desk and gathers their non-empty format strings into one list. CompareBarcodeAsync instead loads
 * TafsilBusiness records filtered to HesabType.Bank, deserializes each record's SerializedData
 * into BankData, and keeps the record when any of its formats validates the barcode through
 * PossBarcodeSeprator. Both return null when the query gives no rows, and both log and then
 * rethrow on failure.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.SerializeData;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class PossBarcodeBusiness
    {
        public static async Task<List<string>> GetAllPatternsAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            try
            {
                // Named arguments pass the token and the cash-desk restriction while leaving the
                // other parameters at their defaults, so banks without a cash desk contribute no
                // patterns.
                var bankList = await BankBusiness.GetAllAsync(contextGuid, system, token: token, onlyWhitCashDesk: true);
                // Null means no banks at all; banks that are present but have no formats still
                // produce an empty list.
                if (bankList == null || !bankList.Any()) return null;

                var result = new List<string>();
                foreach (var bank in bankList.ToList())
                {
                    if (bank.BarcodeFormatList != null && bank.BarcodeFormatList.Count > 0)
                    {
                        foreach (var possBarcode in bank.BarcodeFormatList)
                        {
                            if (!string.IsNullOrEmpty(possBarcode))
                            {
                                // Duplicates are kept: two banks that both list the same format
                                // add it twice.
                                result.Add(possBarcode);
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        public static async Task<List<TafsilBusiness>> CompareBarcodeAsync(string contextGuid, EnSystem system, string barcode, CancellationToken token = default)
        {
            try
            {
                var bankTafsils = await TafsilBusiness.GetAllAsync(contextGuid, system, new TafsilFilter
                {
                    HesabType = HesabType.Bank
                }, token);

                // An empty query result returns null rather than an empty list, so callers must
                // check for both cases.
                if (bankTafsils == null || !bankTafsils.Any()) return null;

                var result = new List<TafsilBusiness>();
                foreach (var bankTafsil in bankTafsils.ToList())
                {
                    if (!string.IsNullOrEmpty(bankTafsil.SerializedData))
                    {
                        // Formats are read from the record's JSON rather than from a bank entity,
                        // so a record with no data or no formats can never match.
                        var bankData = bankTafsil.SerializedData.FromJson<BankData>();
                        if (bankData != null && bankData.BarcodeFormatList != null && bankData.BarcodeFormatList.Count > 0)
                        {
                            foreach (var possBarcode in bankData.BarcodeFormatList)
                            {
                                if (!string.IsNullOrEmpty(possBarcode))
                                {
                                    // Each non-empty format is paired with the scanned barcode,
                                    // and IsValid decides whether they match.
                                    var result1 = new PossBarcodeSeprator(possBarcode, barcode);
                                    if (result1.IsValid)
                                    {
                                        result.Add(bankTafsil);
                                        // Breaking after the first valid format keeps each record
                                        // in the result only once, even when several of its
                                        // formats match.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                // The message is logged, and the bare throw rethrows while keeping the original
                // stack trace.
                Log.Error(e, e.Message);
                throw;
            }
        }
    }
}
