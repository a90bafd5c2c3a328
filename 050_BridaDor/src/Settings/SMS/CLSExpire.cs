/*
 * Exposes named SMS-related settings as static string properties over one list of CLSSettings,
 * loaded when the class is initialized. Each getter walks that list in order, compares each
 * setting's trimmed Name to a fixed key with exact, case-sensitive equality, and returns the first
 * match's Val. A missing key yields an empty string, except in DayExpire, which yields "0"; any
 * exception is logged and yields an empty string. Settings stored after the list loads are not
 * seen by these getters.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using WebHesabDAL;
using BridaDor.bussiness;


namespace Settings.SMS
{
    public class CLSExpire
    {
        /// <summary>
        /// Filled once by CLSSettings.GetAll() during type initialization and shared by every
        /// getter; nothing here reloads or changes it.
        /// </summary>
        private static List<CLSSettings> _List = CLSSettings.GetAll();
        /// <summary>
        /// Only the stored Name is trimmed, so a setting saved as " SMS_Patern Expire WebService "
        /// still matches, while one differing in letter case does not.
        /// </summary>
        public static string Template_Department_Expire
        {
            get
            {
                // The monitor is disposed when the getter returns, after the try or catch has
                // produced the value.
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        // If two settings share the key, the one earlier in the list wins.
                        foreach (CLSSettings cls in _List)
                        {
                            // A setting with a null Name makes Trim throw; the catch then logs and
                            // returns "" even if the key appears later in the list.
                            if (cls.Name.Trim() == "SMS_Patern Expire WebService")
                                return cls.Val;
                        }
                        // Reached when no name matches, including when the list is empty.
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Its key differs from Template_Department_Expire's in letter case ("webservice") and in
        /// the " User" suffix; the comparison is case-sensitive, so each key must be stored exactly
        /// as written.
        /// </summary>
        public static string Template_User_Expire
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_Patern Expire webservice User")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored text without parsing; an absent setting and a failure both give "",
        /// which a caller can't tell apart.
        /// </summary>
        public static string Enable_User_Expire
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_Enable Payamak User Web Service")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Same ordered, first-match lookup as the properties above; nothing validates the returned
        /// text.
        /// </summary>
        public static string IDSamane
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_IDSamane")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// The unbraced foreach behaves like the braced loops elsewhere: the if is its whole body,
        /// and "" is returned only after the loop ends.
        /// </summary>
        public static string Enable_Department_Expire
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                            if (cls.Name.Trim() == "SMS_EnablePayamakWebService")
                                return cls.Val;
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Returns Val exactly as stored, with no trimming; only Name is trimmed for the match.
        /// </summary>
        public static string DomainPanel
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_Domain")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Text is returned as stored; no format check is applied, so any parsing is left to the
        /// caller.
        /// </summary>
        public static string NumberPanel
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_NumberPanel")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Reads from the same cached list, so a change saved after type initialization is not
        /// reflected here.
        /// </summary>
        public static string Userpanel
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_Userpanel")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Like the other getters, it returns the value from memory without reading storage on each
        /// call.
        /// </summary>
        public static string passpanel
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_Passpanel")
                                return cls.Val;
                        }
                        return "";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
        /// <summary>
        /// The two fallbacks differ: an absent setting gives "0", while an exception gives "". So
        /// int.Parse on the result succeeds in the first case and throws FormatException in the
        /// second.
        /// </summary>
        public static string DayExpire
        {
            get
            {
                using var monitor = new JaegerMonitor();
                { 
                    try
                    {
                        foreach (CLSSettings cls in _List)
                        {
                            if (cls.Name.Trim() == "SMS_BeforeDay")
                                return cls.Val;
                        }
                        return "0";
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                    finally
                    {
                    }
                }
            }
        }
    }
}
