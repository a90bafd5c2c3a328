/*
 * Reads bank barcode format strings for a context and system, and matches a scanned barcode
 * against them to find the bank detail accounts it fits. GetAllPatternsAsync flattens the
 * non-empty formats of each bank returned by BankBusiness into one list. CompareBarcodeAsync reads
 * the formats from the JSON held in each bank-type TafsilBusiness record and tests them with
 * PossBarcodeSeprator. Both methods return null when their source query yields nothing, and both
 * log any exception and rethrow it.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.SerializeData;
using PacketParser.Filters;
using Serilog;
using SignalRClientNetCore;
using SignalRClientNetCore.Clients;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class PossBarcodeBusiness
    {
        public async static Task<List<string>> GetAllPatternsAsync(string contextGuid, EnSystem system, System.Threading.CancellationToken token = default)
        {
            try
            {
                // The empty string goes in as the third argument, and no cash-desk restriction is
                // passed, so every bank the query returns is scanned.
                var data = await BankBusiness.GetAllAsync(contextGuid, system, "", token);
                // Null, not an empty list, signals that no banks came back; banks that exist but
                // carry no formats give an empty list instead.
                if (data == null || !data.Any())
                    return null;

                List<string> result = new List<string>();
                foreach (var bank in data?.ToList())
                {
                    if (bank.BarcodeFormatList != null && bank.BarcodeFormatList.Count > 0)
                    {
                        foreach (var format in bank.BarcodeFormatList)
                        {
                            if (!string.IsNullOrEmpty(format))
                            {
                                // Duplicates are kept, so two banks both listing format "X" put
                                // "X" in the result twice.
                                result.Add(format);
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template, and the bare throw keeps
                // the original stack trace for the caller.
                Log.Error(ex,"");
                throw;
            }
        }

        public async static Task<List<TafsilBusiness>> CompareBarcodeAsync(string contextGuid, EnSystem system,  string barcode, System.Threading.CancellationToken token = default)
        {
            try
            {
                var data = await TafsilBusiness.GetAllAsync(contextGuid, system, new TafsilFilter() 
                {
                    HesabType = HesabType.Bank
                }, token);

                if (data == null || !data.Any())
                    return null;

                List<TafsilBusiness> result = new List<TafsilBusiness>();
                foreach (var tafsil in data?.ToList())
                {
                    if (!string.IsNullOrEmpty(tafsil.SerializedData))
                    {
                        // The formats live inside each record's serialized JSON, so a record whose
                        // data is empty, fails to yield a BankData, or lists no formats is
                        // skipped.
                        var tafsilData = tafsil.SerializedData.FromJson<BankData>();
                        if (tafsilData != null && tafsilData.BarcodeFormatList != null && tafsilData.BarcodeFormatList.Count > 0)
                        {
                            foreach (var format in tafsilData.BarcodeFormatList)
                            {
                                if (!string.IsNullOrEmpty(format) && new PossBarcodeSeprator(format, barcode).IsValid)
                                {
                                    result.Add(tafsil);
                                    // Stop at the first matching format so a record is added at
                                    // most once: with formats ["", "A", "B"] and "A" matching, the
                                    // empty entry is skipped, "A" adds the record, and "B" is
                                    // never tested.
                                    break;
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
           
        }
    }
}
