/*
 * Parses the text of a cheque QR code into a ChequeQrDetect model. The constructor strips spaces
 * and doubled line breaks, normalizes the text with Text.FixString, and takes the bank from the
 * one line that starts with "ir" in any letter case. CalculateAsync must be called afterwards. It
 * loads the local cheque QR settings, picks the template for the detected bank and tries its
 * regular expressions in order, filling Model from the named groups of the first match. Without a
 * matching template it falls back to reading fields by line position. Errors are logged through
 * Serilog rather than thrown, so a failed parse leaves Model unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Setting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Global;
using Serilog;
using Text = PacketParser.Text;

namespace EntityCache.Business.Global;

public class ChequeQrParserBusiness : IHasContext
{
    /// <summary>
    /// These are the group names each template regex is read through. A group that is missing or
    /// did not take part in the match gives an empty string from Groups[name].Value.
    /// </summary>
    private const string _nationalCode = "NationalCode";
    private const string _shabaNumber = "ShabaNumber";
    private const string _branchCode = "BranchCode";
    private const string _serial = "Serial";
    private const string _sayadiIdentity = "SayadiIdentity";

    public string OriginalQr { get; private set; }
    public string ContextGuid { get; private set; }
    public EnBank BankType { get; private set; }
    public ChequeQrDetect Model { get; private set; }

    public ChequeQrParserBusiness(string contextGuid, string qr)
    {
        try
        {
            ContextGuid = contextGuid;
            // Example: "a b\r\n\r\nc" becomes "ab\r\nc" before FixString and Trim. A null qr
            // throws here; the exception is only logged, and OriginalQr stays null.
            OriginalQr = Text.FixString(qr.Replace(" ", "").Replace("\r\n\r\n", "\r\n")).Trim();
            DetectBank();
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }
    }

    private void DetectBank()
    {
        try
        {
            if(string.IsNullOrEmpty(OriginalQr))
                return;
            
            List<string> orginalQrList = Text.SplitString(OriginalQr, "\r\n")?.Where(q=>!string.IsNullOrEmpty(q)).ToList();
            if (orginalQrList == null || !orginalQrList.Any())
                return;

            // SingleOrDefault throws when more than one line starts with "ir"; the catch logs it
            // and BankType keeps its default value.
            string shaba = orginalQrList.SingleOrDefault(q => q.ToLower().StartsWith("ir"));
            if(string.IsNullOrEmpty(shaba))
                return;
            
            BankType = BankBusiness.DetecetBankByShabaNumber(shaba);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public async Task CalculateAsync(CancellationToken token = default, string tranName = "")
    {
        try
        {
            // Without a detected bank no template can be selected, so nothing is parsed and Model
            // keeps its previous value.
            if (BankType == EnBank.Undefined)
            {
                Log.Error($"Bank was Not Detected \r\n Qr is: \r\n {OriginalQr}");
                return;
            }

            var localSetting = await LocalSettingBusiness.GetChequeQrListAsync(ContextGuid, true, token, tranName);
            if (localSetting != null && localSetting.Templates != null && localSetting.Templates.Any())
            {
                // At most one template per bank is expected; a second template for the same bank
                // makes SingleOrDefault throw into the outer catch.
                WebChequeQrParserTemplate wt = localSetting.Templates.SingleOrDefault(q => q.BankType == BankType);
                if (wt != null && wt.RegexList != null && wt.RegexList.Any())
                {
                    foreach (string regex in wt.RegexList)
                    {
                        // Multiline lets ^ and $ in a template match at the start and end of each
                        // line of the QR text.
                        var match = System.Text.RegularExpressions.Regex.Match(OriginalQr, regex,
                            System.Text.RegularExpressions.RegexOptions.Multiline);
                        if (match.Success)
                        {
                            // Cheque number, national code and Sayadi identity go through
                            // Text.WordPressFixName and lose trailing whitespace. Branch and Shaba
                            // codes are kept exactly as matched.
                            Model = new ChequeQrDetect()
                            {
                                BranchCode = match.Groups[_branchCode].Value,
                                ChequeNumber = Text
                                    .WordPressFixName(match.Groups[_serial].Value)
                                    .TrimEnd(),
                                NationalCode = Text
                                    .WordPressFixName(match.Groups[_nationalCode].Value)
                                    .TrimEnd(),
                                SayadiNumber = Text
                                    .WordPressFixName(match.Groups[_sayadiIdentity].Value)
                                    .TrimEnd(),
                                ShabaCode = match.Groups[_shabaNumber].Value,
                                BankType = BankType
                            };
                            // The first regex that matches wins, and later patterns are not tried.
                            return;
                        }
                    }
                }
            }
            
            Log.Error($"Regex was Not Detected \r\n Qr is: \r\n {OriginalQr}");
            // This positional fallback needs at least seven non-empty lines. It reads indices 2 to
            // 6 as national code, Shaba, branch, cheque number and Sayadi number. With fewer lines
            // the indexer throws into the catch and Model stays unset.
            var lst = Text.SplitString(OriginalQr, "\r\n")?.Where(q=>!string.IsNullOrEmpty(q)).ToList();
            if (lst != null && lst.Any())
            {
                Model = new ChequeQrDetect()
                {
                    NationalCode = lst[2],
                    ShabaCode = lst[3],
                    BranchCode = lst[4],
                    ChequeNumber = lst[5],
                    SayadiNumber = lst[6],
                    BankType = BankType
                };
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
}
