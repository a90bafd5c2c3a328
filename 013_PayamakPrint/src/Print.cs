/*
 * Holds the printing enums and the per-user print settings. Each setting is stored through
 * DalnenorSettings.ReadSettings under a fixed prefix followed by the selected user's id, so every
 * user keeps separate values. Getters read and convert the stored string, and most fall back to a
 * default when the read or conversion fails. Setters store the value as a string. ShowDesign is
 * the exception, since it lives only in memory.
 */
using Microsoft.VisualBasic.CompilerServices;
using PayamakDAL.Business;
using PayamakSettings;
using DalnenorSettings = PayamakSettings.DalnenorSettings;
using System;

namespace PayamakPrint
{
    public class Print
    {
        /// <summary>
        /// The values are explicit, so FRMPhoneBook = 6 and FRMLog = 5 keep their numbers in any
        /// order, and reordering the members would not change them.
        /// </summary>
        public enum FRMPrintShow : short
        {
            FRMInbox = 0,
            FRMOutbox = 1,
            FRMSent = 2,
            FRMBulk = 3,
            FRMBlacklist = 4,
            FRMPhoneBook = 6,
            FRMLog = 5
        }
        /// <summary>
        /// Stored as its short value, so RecieptPrinter8cm is saved as 8 and the others as 0 and 1.
        /// </summary>
        public enum ENPrinterType : short
        {
            AllA4Printers = 0,
            AllA5Printers = 1,
            RecieptPrinter8cm = (short)8,
        }

        public enum ENFRMPrint : short
        {
            NotShow = 0,
            DisplayForAll = 1,
            DisplayForMotefareghe = 2
        }

        /// <summary>
        /// For user id 7, the key is PRNT009U7. The stored text is converted to short and cast. Any
        /// number converts, so a stored 3 gives an ENPrinterType with no named member rather than
        /// the fallback.
        /// </summary>
        static public Print.ENPrinterType PrinterType
        {
            get
            {
                Print.ENPrinterType result;
                try
                {
                    result = (Print.ENPrinterType)Conversions.ToShort(DalnenorSettings.ReadSettings.GetValue("PRNT009U" + Conversions.ToString(SMSUser.SelectedUserId)));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    // A non-numeric value lands here, and A4 is the default.
                    result = Print.ENPrinterType.AllA4Printers;
                    ProjectData.ClearProjectError();
                }
                return result;
            }

            set
            {
                DalnenorSettings.ReadSettings.SetValue("PRNT009U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString((short)value));
            }
        }

        static public bool ShowPreview
        {
            get
            {
                // No try block here, because GetBoolValue is given false as the default for this
                // key.
                return DalnenorSettings.ReadSettings.GetBoolValue("PRNT010U" + Conversions.ToString(SMSUser.SelectedUserId), false);
            }

            set
            {
                // Saved as the text True or False.
                DalnenorSettings.ReadSettings.SetValue("PRNT010U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString(value));
            }
        }

        /// <summary>
        /// This value is neither persisted nor keyed by user. It holds for the whole process and
        /// resets to false when the process restarts.
        /// </summary>
        public static bool ShowDesign { get; set; } = false;

        static public bool AutoPrintAfterAdd
        {
            get
            {
                bool result;
                try
                {
                    // Any text that cannot be converted to a boolean falls into the catch and
                    // yields false.
                    result = Conversions.ToBoolean(DalnenorSettings.ReadSettings.GetValue("PRNT011U" + Conversions.ToString(SMSUser.SelectedUserId)));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    result = false;
                    ProjectData.ClearProjectError();
                }
                return result;
            }

            set
            {
                DalnenorSettings.ReadSettings.SetValue("PRNT011U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString(value));
            }
        }

        static public bool AskWouldYouLikeToPrint
        {
            get
            {
                bool result;
                try
                {
                    // Unlike the auto-print flags, an unreadable value here defaults to true.
                    result = Conversions.ToBoolean(DalnenorSettings.ReadSettings.GetValue("PRNT019U" + Conversions.ToString(SMSUser.SelectedUserId)));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    result = true;
                    ProjectData.ClearProjectError();
                }
                return result;
            }

            set
            {
                DalnenorSettings.ReadSettings.SetValue("PRNT019U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString(value));
            }
        }

        /// <summary>
        /// Stored as the enum's short value. The getter accepts any short, and an unreadable value
        /// gives DisplayForAll.
        /// </summary>
        static public Print.ENFRMPrint FRMPrint
        {
            get
            {
                Print.ENFRMPrint result;
                try
                {
                    result = (Print.ENFRMPrint)Conversions.ToShort(DalnenorSettings.ReadSettings.GetValue("PRNT021U" + Conversions.ToString(SMSUser.SelectedUserId)));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    result = Print.ENFRMPrint.DisplayForAll;
                    ProjectData.ClearProjectError();
                }
                return result;
            }

            set
            {
                DalnenorSettings.ReadSettings.SetValue("PRNT021U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString((short)value));
            }
        }

        static public bool AutoPrintAfterUpdate
        {
            get
            {
                bool result;
                try
                {
                    // Uses the key PRNT012U, separate from the add flag's PRNT011U, and falls back
                    // to false.
                    result = Conversions.ToBoolean(DalnenorSettings.ReadSettings.GetValue("PRNT012U" + Conversions.ToString(SMSUser.SelectedUserId)));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    result = false;
                    ProjectData.ClearProjectError();
                }
                return result;
            }

            set
            {
                DalnenorSettings.ReadSettings.SetValue("PRNT012U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString(value));
            }
        }

        /// <summary>
        /// Kept under its own key, apart from AutoPrintAfterUpdate's PRNT012U. A missing or
        /// unreadable value reads as true.
        /// </summary>
        static public bool AskQuestionForPrint
        {
            get
            {
                bool result;
                try
                {
                    result = Conversions.ToBoolean(DalnenorSettings.ReadSettings.GetValue("PRNT013U" + Conversions.ToString(SMSUser.SelectedUserId)));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    result = true;
                    ProjectData.ClearProjectError();
                }
                return result;
            }

            set
            {
                DalnenorSettings.ReadSettings.SetValue("PRNT013U" + Conversions.ToString(SMSUser.SelectedUserId), Conversions.ToString(value));
            }
        }
    }
}
