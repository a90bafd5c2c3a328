/*
 * Holds per-bank templates, each with a list of regular expressions whose named groups split
 * multi-line text into fields such as NationalCode, ShabaNumber and Serial, and converts the whole
 * list to and from JSON. GetDefaults builds the built-in list in code, with one pattern per bank.
 * FromString reads a stored list and ToString writes one back. Parse errors are logged and
 * rethrown, while serialization errors are logged and become an empty string.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace PacketParser.Settings
{
    namespace Global
    {
        public class ChequeQrSetting
        {
            #region Properties

            /// <summary>
            /// A plain new instance has no list here, so this is null until GetDefaults or
            /// deserialization fills it.
            /// </summary>
            public List<WebChequeQrParserTemplate> Templates { get; set; }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Does not fall back to GetDefaults. A failed parse reaches the caller after it has
            /// been logged.
            /// </summary>
            public static ChequeQrSetting FromString(string data)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.FromJson<ChequeQrSetting>(data);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// On failure the error is logged and an empty string is returned rather than thrown,
            /// so callers must treat an empty result as a failed write.
            /// </summary>
            public override string ToString()
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        return Json.ToStringJson(this, false);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        return "";
                    }
                }
            }

            #endregion Methods

            #region Static Methods

            /// <summary>
            /// Builds a fresh object on every call, so a caller can change the returned lists
            /// without affecting later defaults. There are eleven templates, in this order: Melli,
            /// Shahr, Refah, Tejarat, Maskan, KarAfarin, Keshavarzi, Resalat, Mellat, Ayande,
            /// MehrIran.
            /// </summary>
            public static ChequeQrSetting GetDefaults()
            {
                try
                {
                    // Every pattern is anchored with ^ and $ and expects exactly seven fields, one
                    // per line. The lines are separated by a line feed with an optional carriage
                    // return, so both LF and CRLF text match. In order, the groups are Temp1 (one
                    // or two digits), Temp2, NationalCode (up to ten digits), ShabaNumber (IR then
                    // 24 digits), BranchCode, Serial and SayadiIdentity (up to sixteen digits). A
                    // missing line, or an extra line with content, makes the match fail.
                    return new ChequeQrSetting()
                    {
                        Templates = new List<WebChequeQrParserTemplate>
                        {
                            new WebChequeQrParserTemplate()
                            {
#region Melli
                                BankType = EnBank.Melli,
                                RegexList = new List<string>()
                                {
                                    "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>1)\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,2}_[0-9]{1,5})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$",
                                }
#endregion Melli
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Shahr
                                BankType = EnBank.Shahr,
                                RegexList = new List<string>()
                                {
                                    "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>1)\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR(?:\\s?\\d){24})\\r?\\n(?<BranchCode>[0-9]{1,7})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                                }
#endregion Shahr
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Refah
                                BankType = EnBank.Refah,
                                RegexList = new List<string>()
                                {
                                    "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>1)\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,2}-[0-9]{1,3})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                                }
#endregion
                            },
                             new WebChequeQrParserTemplate()
                            {
#region Tejarat
                                BankType = EnBank.Tejarat,
                                RegexList = new List<string>()
                                {
                                    "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,2}-[0-9]{1,5})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$",
                                }
#endregion Tejarat
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Maskan
                                BankType = EnBank.Maskan,
                                RegexList = new List<string>()
                                {
                                    "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,7}-[0-9]{1,5})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                                }
#endregion Maskan
                            },
                            new WebChequeQrParserTemplate()
                            {
#region KarAfarin

                                BankType = EnBank.KarAfarin,
                                RegexList = new List<string>()
                            {
                                "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,3}_[0-9]{1,5})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                            }
#endregion KarAfarin
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Keshavarzi

                                BankType = EnBank.Keshavarzi,
                                RegexList = new List<string>()
                            {
                                "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>[0-9]{1,1}-[0-9]{1,1})\\r?\\n(?<NationalCode>\\d{1,10}-)\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,2}-[0-9]{1,7})\\r?\\n(?<Serial>[0-9]{1,12})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                            }
#endregion Keshavarzi
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Resalt

                                BankType = EnBank.Resalat,
                                RegexList = new List<string>()
                            {
                                "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,3}_[0-9]{1,7})\\r?\\n(?<Serial>[0-9]{1,6})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                            }
#endregion Resalt
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Mellat

                                BankType = EnBank.Mellat,
                                RegexList = new List<string>()
                            {
                                "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,2}_[0-9]{1,5})\\r?\\n(?<Serial>[0-9]{1,8})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                            }
#endregion Mellet
                            },
                            new WebChequeQrParserTemplate()
                            {
#region Ayande

                                BankType = EnBank.Ayande,
                                RegexList = new List<string>()
                            {
                                "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,3}_[0-9]{1,7})\\r?\\n(?<Serial>[0-9]{1,8})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                            }
#endregion Ayande
                            },
                            new WebChequeQrParserTemplate()
                            {
#region MehrIran

                                BankType = EnBank.MehrIran,
                                RegexList = new List<string>()
                            {
                                "^(?<Temp1>\\d{1,2})\\r?\\n(?<Temp2>\\d{1,1})\\r?\\n(?<NationalCode>\\d{1,10})\\r?\\n(?<ShabaNumber>IR\\d{24})\\r?\\n(?<BranchCode>[0-9]{1,2}-[0-9]{1,7})\\r?\\n(?<Serial>[0-9]{1,8})\\r?\\n(?<SayadiIdentity>[0-9]{1,16})$"
                            }
#endregion MehrIran
                            }
                        }
                    };
                }
                catch (Exception ex)
                {
                    // Any failure while building the defaults is logged and then rethrown with its
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public const string KeyName = "Acc_ChequeQrSetting";

            #endregion Static Methods
        }
    }
}
