/*
 * Turns the raw text of a cheque QR code into a ChequeQrDetect model. Construction cleans the text
 * (no spaces, no empty lines, Text.FixString, trimmed) and detects the bank from the single line
 * beginning with "ir", ignoring case. CalculateAsync is the second step. It loads the cheque QR
 * settings for the context, selects the template of the detected bank and applies its regexes one
 * after another, building Model from the named groups of the first match. If nothing matches it
 * reads the fields from fixed line positions instead. All failures go to WebErrorLog and are not
 * thrown, so callers must check Model for null.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Global;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace EntityCache.Business.Global
{
    public class ChequeQrParserBusiness : IHasContext
    {
        /// <summary>
        /// Each template regex must name its groups exactly like these constants. An absent or
        /// unmatched group gives an empty string.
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

                // Removing "\r\n\r\n" pairs keeps the later split free of blank entries. For
                // example, "x y\r\n\r\nz" becomes "xy\r\nz". A null qr throws here and is only
                // logged.
                OriginalQr = Text.FixString(qr.Replace(" ", "").Replace("\r\n\r\n", "\r\n")).Trim();

                DetectBank();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void DetectBank()
        {
            try
            {
                if (string.IsNullOrEmpty(OriginalQr))
                    return;

                var split = Text.SplitString(OriginalQr, "\r\n")?.Where(q => !string.IsNullOrEmpty(q))?.ToList();

                if (split == null || !split.Any())
                    return;

                // More than one line starting with "ir" makes SingleOrDefault throw; the exception
                // is logged and BankType keeps the default value 0.
                var shaba = split.SingleOrDefault(q => q.ToLower().StartsWith("ir"));

                if (string.IsNullOrEmpty(shaba))
                    return;

                BankType = BankBusiness.DetecetBankByShabaNumber(shaba);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task CalculateAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // 0 is the default value of the enum, which is what remains when DetectBank found
                // no Shaba line. In that case nothing is parsed.
                if (BankType == 0)
                {
                    WebErrorLog.Instance.StartLog("Bank was Not Detected " + "\r\n" + " Qr is: " + "\r\n " + OriginalQr);
                    return;
                }

                // With ConfigureAwait(false) the rest of the method may continue on a thread-pool
                // thread instead of the caller's context.
                var qrSettings = await LocalSettingBusiness.GetChequeQrListAsync(ContextGuid, true, token, tranName).ConfigureAwait(false);

                if (qrSettings != null && qrSettings.Templates != null && qrSettings.Templates.Any())
                {
                    // Two templates for one bank would make SingleOrDefault throw into the outer
                    // catch.
                    var bankTemplate = qrSettings.Templates.SingleOrDefault(q => q.BankType == BankType);

                    if (bankTemplate != null && bankTemplate.RegexList != null && bankTemplate.RegexList.Any())
                    {
                        foreach (var regexPattern in bankTemplate.RegexList)
                        {
                            // Multiline lets ^ and $ anchor at every line of the QR text.
                            var m = Regex.Match(OriginalQr, regexPattern, RegexOptions.Multiline);

                            if (m.Success)
                            {
                                // Only cheque number, national code and Sayadi identity are
                                // cleaned with Text.WordPressFixName and TrimEnd; branch and Shaba
                                // codes are kept exactly as matched.
                                Model = new ChequeQrDetect()
                                {
                                    BranchCode = m.Groups[_branchCode].Value,
                                    ChequeNumber = Text.WordPressFixName(m.Groups[_serial].Value).TrimEnd(),
                                    NationalCode = Text.WordPressFixName(m.Groups[_nationalCode].Value).TrimEnd(),
                                    SayadiNumber = Text.WordPressFixName(m.Groups[_sayadiIdentity].Value).TrimEnd(),
                                    ShabaCode = m.Groups[_shabaNumber].Value,
                                    BankType = BankType
                                };
                                // Stops at the first successful pattern.
                                return;
                            }
                        }
                    }
                }

                WebErrorLog.Instance.StartLog("Regex was Not Detected " + "\r\n" + " Qr is: " + "\r\n " + OriginalQr);

                // Reading by position needs seven or more non-empty lines, with fields at indices
                // 2 to 6. A shorter list throws from the indexer, the catch logs it, and Model
                // stays null.
                var split = Text.SplitString(OriginalQr, "\r\n")?.Where(q => !string.IsNullOrEmpty(q))?.ToList();

                if (split != null && split.Any())
                {
                    Model = new ChequeQrDetect()
                    {
                        NationalCode = split[2],
                        ShabaCode = split[3],
                        BranchCode = split[4],
                        ChequeNumber = split[5],
                        SayadiNumber = split[6],
                        BankType = BankType
                    };
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
