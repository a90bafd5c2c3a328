/*
 * Reads and writes per-package licensing values kept in a RegistryObject loaded through
 * CLSRegistry, and works out which edition a stored activation code unlocks. Getters load the
 * object with GetRegObject and pick one value, and several of them keep that value in a static
 * field that later calls return without reloading. Setters update that field, change the object
 * and write it back with SetRegObject. RemoveDays and RemoveScaleNoAndDays take embedded digits
 * out of an entered code, store them through those setters and return the shorter code.
 * ApplicationType and ApplicationHozorType rebuild each edition's code from serials and compare it
 * with the stored one, and every method collects sub-results into a ReturnedSaveFuncInfo and
 * catches and logs exceptions.
 */
using System;
using System.Web.Services;
using System.Windows.Forms;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser;
using SharedActivation.LKLogics;
using Serilog;
using PacketParser.Entities;

namespace JALLEDEX
{
    /// <summary>
    /// All members are static, so the cached fields below are shared by every caller in the process
    /// for its lifetime. They are also public, so code outside this class can overwrite them. None
    /// of them is keyed by package: a value loaded or set for one package is what the getters
    /// return for any other package while the cache condition holds.
    /// </summary>
    public class CLSActivation
    {
        #region fileds

        /// <summary>
        /// Cached day count where zero means not loaded. GetNumberOfDays returns it from memory
        /// only when it is above 0, so a stored 0 or a negative value sends every call back to the
        /// registry.
        /// </summary>
        static public short _numberOfDays = 0;

        /// <summary>
        /// Cached scale number. GetScaleNo returns it from memory only once it is longer than one
        /// character, so "" or a single character makes the getter reload Package.Scale's registry
        /// object.
        /// </summary>
        static public string _scaleNO = "";

        /// <summary>
        /// Cached activation date, where null means not loaded yet. Once GetActiveDate or
        /// SetActiveDate has set it, GetActiveDate returns it for any package argument.
        /// </summary>
        static public DateTime? _activeDate = null;

        /// <summary>
        /// Cached client net number, returned from memory while it is longer than one character. A
        /// two-character pair stored by RemoveDays or RemoveScaleNoAndDays is served from here as
        /// given, without the digit filtering that the registry path applies.
        /// </summary>
        static public string _clientNetNumber = "";

        /// <summary>
        /// Holds the last client-set value read or written. GetClientSet never returns it from
        /// memory and refreshes it from the registry on every call.
        /// </summary>
        static public string _isClientSet = "";

        /// <summary>
        /// Cached software type, served from memory when it is longer than one character. This
        /// includes the "00" that RemoveDays stores for code lengths other than 16.
        /// </summary>
        static public string _softwareType = "";

        #endregion

        #region methods

        #region Methods_Gets_Sets

        /// <summary>
        /// Returns the cached count when it is positive. Otherwise it loads the package's registry
        /// object, runs the day string through Text.RemoveNoNumbers and parses it with
        /// ParseToShort, passing 0 as the second argument. A parsed 0 is cached but is not served
        /// from the cache on the next call. On an exception the value is 0.
        /// </summary>
        internal static ReturnedSaveFuncInfoWithValue<short> GetNumberOfDays(Package package)
        {
            var result = new ReturnedSaveFuncInfoWithValue<short>();

            try
            {
                if (_numberOfDays > 0)
                {
                    result.value = _numberOfDays;

                    return result;
                }
                var returnedInfo = CLSRegistry.GetRegObject(package); 
                // AddReturnedValue folds the load's status into this result, and the method
                // carries on without checking it. Every method in this class follows this pattern.
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);


                _numberOfDays = PacketParser.Utilities.ParseToShort(Text.RemoveNoNumbers(returnedInfo.value.GetNumberOfdays(), ""), 0); 

                result.value = _numberOfDays;
            }
            catch (Exception ex)
            {
                result.value = 0;

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Writes the count into the package's registry object as text and saves the object. Zero
        /// is written as the text "99", and any other value as its decimal text, so 45 becomes "45"
        /// and -3 becomes "-3". Because the cache then holds 0, the next GetNumberOfDays reads the
        /// registry again instead of returning 0 from memory.
        /// </summary>
        internal static ReturnedSaveFuncInfo SetNumberOfDays(short value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();


            try
            {
                // The cache is set before any registry work, so it holds the new value even if the
                // load or save below throws.
                _numberOfDays = value;

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;

                if (value == 0)
                {
                    result.AddReturnedValue(regobj.SetNumberOfdays("99", package), ReturnedState.Normal);
                }
                else
                {
                    result.AddReturnedValue(regobj.SetNumberOfdays(string.Format("{0}", value), package), ReturnedState.Normal);
                }
               
                CLSRegistry.SetRegObject(regobj, package);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");


                result.AddReturnedValue(ex, "");
            }

            return result;
        }

        /// <summary>
        /// This getter has no cache check. Every call reloads the package's registry object and
        /// overwrites _isClientSet with what Text.RemoveNoNumbers returns for GetClientSet(). On an
        /// exception the value is "" and the field keeps its previous content.
        /// </summary>
        internal static ReturnedSaveFuncInfoWithValue<string> GetClientSet(Package package)
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);


                _isClientSet = Text.RemoveNoNumbers(returnedInfo.value.GetClientSet(), "");
                result.value = _isClientSet;
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Caches value and passes it as given to the registry object's SetClientSet, then saves
        /// the object. By contrast, the getter filters what it reads through Text.RemoveNoNumbers.
        /// </summary>
        internal static ReturnedSaveFuncInfo SetClientSet(string value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                _isClientSet = value;

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);


                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetClientSet(value, package), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }


            return result;
        }

        /// <summary>
        /// Serves the cache once it is longer than one character. Otherwise the raw registry string
        /// is cached first and then replaced by its Text.RemoveNoNumbers form. If that filtering
        /// throws, the unfiltered text stays cached while the result value is "".
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetClientNetNumber(Package package)
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                if (_clientNetNumber.Length > 1)
                {
                    result.value = _clientNetNumber;

                    return result;
                }

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                _clientNetNumber = returnedInfo.value.GetClientNetNumber();

                _clientNetNumber = Text.RemoveNoNumbers(_clientNetNumber, "");


                result.value = _clientNetNumber;

            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// RemoveDays and RemoveScaleNoAndDays call this with two characters taken from an
        /// activation code. The value is cached and written to the package's registry object
        /// exactly as passed.
        /// </summary>
        public static ReturnedSaveFuncInfo SetClientNetNumber(string value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                _clientNetNumber = value;

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);


                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetClientNetNumber(value, package), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }


            return result;
        }

        /// <summary>
        /// Always uses Package.Scale and takes no package argument. It serves the cache when the
        /// cache is longer than one character; otherwise it keeps the digits of the registry
        /// object's ScaleNo and caches them. Unlike the other string getters, its catch sets no
        /// fallback value.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetScaleNo()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                if (_scaleNO.Length > 1)
                {
                    result.value = _scaleNO;

                    return result;
                }
                var returnedInfo = CLSRegistry.GetRegObject(Package.Scale);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                _scaleNO = Text.RemoveNoNumbers(returnedInfo.value.ScaleNo, "");


                result.value = _scaleNO;

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Caches value, assigns it to the ScaleNo property of Package.Scale's registry object and
        /// saves the object. The property assignment reports no status, so only the load's status
        /// and any exception reach the result.
        /// </summary>
        public static ReturnedSaveFuncInfo SetScaleNo(string value)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                _scaleNO = value;

                var returnedInfo = CLSRegistry.GetRegObject(Package.Scale);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                regobj.ScaleNo = value;
                CLSRegistry.SetRegObject(regobj, Package.Scale);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;

        }

        /// <summary>
        /// Returns the cached date when there is one; otherwise it caches and returns the registry
        /// object's GetActiveDate(). If anything throws, the value is the current time minus ten
        /// years. For example, a call at noon in year Y returns noon on the same day in year Y-10,
        /// which gives callers a date well in the past.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<DateTime> GetActiveDate(Package package)
        {
            var result = new ReturnedSaveFuncInfoWithValue<DateTime>();

            try
            {
                if (_activeDate != null)
                {
                    result.value = _activeDate.Value;
                    return result;
                }

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                _activeDate = regobj.GetActiveDate();

                result.value = _activeDate.Value;
            }
            catch (Exception ex)
            {
                result.value = DateTime.Now.AddYears(-10);

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Caches value before loading the registry object, then stores the date with SetActiveDate
        /// and saves. From then on GetActiveDate returns this cached date for every package.
        /// </summary>
        public static ReturnedSaveFuncInfo SetActiveDate(DateTime value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                _activeDate = value;

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetActiveDate(value, package), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Caches in the same way as GetScaleNo but for the given package. The cache is used when
        /// it is longer than one character; otherwise the registry's software type goes through
        /// Text.RemoveNoNumbers and is cached. On an exception the value is "".
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetSoftWareType(Package package)
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                if (_softwareType.Length > 1)
                {
                    result.value = _softwareType;

                    return result;
                }

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                _softwareType = Text.RemoveNoNumbers(returnedInfo.value.GetSoftwareType(), "");


                result.value = _softwareType;

            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// RemoveDays calls this with the outer two characters of a 16-character code, or with "00"
        /// for other lengths above 12. The value is cached and saved to the package's registry
        /// object as given.
        /// </summary>
        public static ReturnedSaveFuncInfo SetSoftWareType(string value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                _softwareType = value;

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);


                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetSoftwareType(value, package), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }


            return result;
        } 
        #endregion

        /// <summary>
        /// Works out the accounting edition for this machine. It asks Demo.IsDemo about
        /// Package.Accounting, reads the accounting software serial and the stored accounting
        /// activation code, and passes them to the four-argument overload. Failures in these
        /// earlier steps are merged into the result but do not stop the chain; only an exception
        /// does, and it gives value 0.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<Level_Accounting> ApplicationType(ILkUiFactory owner, bool ignoreHttpExceptions)
        {
            var result = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();

            try
            {
                var returnedInfo = Demo.IsDemo(owner, Package.Accounting, ignoreHttpExceptions); 
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);
                
                var resultSetWareSerial = SoftwareSerialManager.GetSoftwareSerial_Accounting();
                result.AddReturnedValue(resultSetWareSerial, ReturnedState.Normal);
                var softwarerSerial = resultSetWareSerial.value;

                var resultGetActivationCode = GetAccountingActivationCode();
                result.AddReturnedValue(resultGetActivationCode, ReturnedState.Normal);
                var activationCode = resultGetActivationCode.value;
                    
                // In demo mode the hardware serial is Demo.LKSerial; otherwise it is
                // LK.GetSerialNumber(Package.Accounting) as text. The overload strips dashes from
                // whichever serial is chosen and treats an empty one as unregistered.
                var applicationType = ApplicationType(softwarerSerial, returnedInfo.value == true ? Demo.LKSerial : JALLEDEX.LK.GetSerialNumber(Package.Accounting).ToString(), activationCode, owner);
                result.AddReturnedValue(applicationType, ReturnedState.Normal);

                result.value = applicationType.value;
            }
            catch (Exception ex)
            {
                result.value = 0;

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Each known edition's code is rebuilt from the software and hardware serials and compared
        /// with the stored activation code, and the first match wins. So if two editions ever
        /// produced the same code, the earlier branch (ForoshgahiSade before ForoshgahiMotavaset,
        /// ForoshgahiPishrafteh, Jame) decides. A code that matches no edition yields 0.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<Level_Accounting> ApplicationType(string SoftwareSerial, string HardwareSerial, string ActivationCode, ILkUiFactory owner)
        {
            var result = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();

            try
            {
                // Dashes are removed before any comparison, so "AB-CD-12" and "ABCD12" produce the
                // same rebuilt codes. A null HardwareSerial throws here, and the catch then sets
                // value 0.
                HardwareSerial = HardwareSerial.Replace("-", "");

                // An empty hardware serial means there is no registered serial. The edition then
                // depends only on demo state: a demo gets ForoshgahiPishrafteh and anything else gets
                // Restricted, without checking the code. This demo check always passes true for
                // ignoring HTTP exceptions.
                if (HardwareSerial == "")
                {
                    var returnedInfo = Demo.IsDemo(owner, Package.Accounting, true);
                    result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                    if (returnedInfo.value == true)
                    {
                        result.value = Level_Accounting.ForoshgahiPishrafteh;
                        return result;
                    }
                    else
                    {
                        result.value = Level_Accounting.Restricted;
                        return result;
                    }

                }

                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Sade(SoftwareSerial, HardwareSerial, default(AccountingPackage), 0, 0, DateTime.Now)))
                {
                    // Each rebuilt code also takes a default AccountingPackage, two zeros and
                    // DateTime.Now besides the serials. The C# == on strings is an ordinal
                    // comparison, so ActivationCode must match ReturnActiveCode's output exactly,
                    // including case.
                    result.value = Level_Accounting.ForoshgahiSade;
                }
                    
                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Motavaset(SoftwareSerial, HardwareSerial, default(AccountingPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Accounting.ForoshgahiMotavaset;
                }
                    
                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Pishrafteh(SoftwareSerial, HardwareSerial, default(AccountingPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Accounting.ForoshgahiPishrafteh;
                }

                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Accounting_Jame(SoftwareSerial, HardwareSerial, default(AccountingPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Accounting.Jame;
                }

                else
                {
                    // An unmatched code is given the literal 0, the same value the catch below
                    // uses, rather than the Restricted value that a non-demo machine with no
                    // serial receives.
                    result.value = 0;
                }

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
                result.value = 0;
            }

            return result;
        }

        /// <summary>
        /// Performs the same check for the Hozoor package, trying Level1 through Level5 in order;
        /// the first match wins. It differs from the accounting overload in three ways. The demo
        /// check uses the caller's ignoreHttpExceptions flag. A demo machine with no hardware
        /// serial gets Level4. Both an unmatched code and an exception give Restricted instead of
        /// 0.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<Level_Hozor> ApplicationHozorType(string SoftwareSerial, string HardwareSerial, string ActivationCode, ILkUiFactory owner, bool ignoreHttpExceptions)
        {
            var result = new ReturnedSaveFuncInfoWithValue<Level_Hozor>();

            try
            {
                HardwareSerial = HardwareSerial.Replace("-", "");

                // A serial that is empty after dash removal, such as "---", counts as not
                // registered, and the demo state alone decides the level.
                if (HardwareSerial == "")
                {
                    var resultIsDemo = Demo.IsDemo(owner, Package.Hozoor, ignoreHttpExceptions);
                    result.AddReturnedValue(resultIsDemo, ReturnedState.Normal);

                    if (resultIsDemo.value == true)
                    {
                        result.value = Level_Hozor.Level4;
                    }
                    else
                    {
                        result.value = Level_Hozor.Restricted;
                    }


                    return result;
                }

                // The builders receive a default HozoorPackage, zeros and DateTime.Now alongside
                // the two serials, and the stored code must equal ReturnActiveCode's output
                // exactly.
                if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Level1(SoftwareSerial, HardwareSerial, default(HozoorPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Hozor.Level1;


                }
                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Level2(SoftwareSerial, HardwareSerial, default(HozoorPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Hozor.Level2;
                }

                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Level3(SoftwareSerial, HardwareSerial, default(HozoorPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Hozor.Level3;
                }

                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Level4(SoftwareSerial, HardwareSerial, default(HozoorPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Hozor.Level4;
                }

                else if (ActivationCode == ActivationCodeClass.ReturnActiveCode(ClsActivation.Level5(SoftwareSerial, HardwareSerial, default(HozoorPackage), 0, 0, DateTime.Now)))
                {
                    result.value = Level_Hozor.Level5;
                }

                else
                {
                    result.value = Level_Hozor.Restricted;
                }

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
                result.value = Level_Hozor.Restricted;
            }

            return result;
        }

        #region ConvertActivationCode

        /// <summary>
        /// Splits a scale activation code into stored values and a bare code. For input characters
        /// c0..c(n-1), the client net number is c(n-1)+c0, and then the two outer characters are
        /// dropped. In what remains, the scale number is c13+c5 and the day count is c14+c7, and
        /// those four characters are removed. A 16-character input therefore comes back as the 10
        /// characters c1..c4, c6, c8..c12, with all values stored under Package.Scale. Inputs of 10
        /// characters or fewer return with only an information entry.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> RemoveScaleNoAndDays(string ActivationCode)
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                if (ActivationCode.Length <= 10)
                {
                    result.AddInformation("ActivationCode.Length <= 10", "");
                    return result;
                }

                // The pair is the last character followed by the first: a code that starts with 7
                // and ends with 3 gives "37". It is read before the ends are stripped.
                result.AddReturnedValue(SetClientNetNumber(ActivationCode.Substring(ActivationCode.Length - 1, 1) + ActivationCode.Substring(0, 1), Package.Scale), ReturnedState.Normal);
                ActivationCode = ActivationCode.Remove(0, 1);

                ActivationCode = ActivationCode.Remove(ActivationCode.Length - 1, 1);

                // This line and the next read indices 12 and 13 of the stripped string, so at
                // least 14 characters must remain, which means a 16-character input. Shorter
                // inputs over 10 make Substring throw; anything already stored stays stored, and
                // the catch sets no value.
                SetScaleNo(ActivationCode.Substring(12, 1) + ActivationCode.Substring(4, 1));

                // The two day digits are parsed with ParseToShort, passing 0 as the second
                // argument. A result of 0 is then written to the registry as "99" by
                // SetNumberOfDays.
                result.AddReturnedValue(SetNumberOfDays(Utilities.ParseToShort(ActivationCode.Substring(13, 1) + ActivationCode.Substring(6, 1), 0), Package.Scale), ReturnedState.Normal);


                // Removal indices shift after each Remove. On the 14-character stripped string s,
                // Remove(4) drops s4 and Remove(5) then drops s6. The two Remove(10) calls then
                // drop s12 and s13. These are exactly the scale and day digits read above.
                ActivationCode = ActivationCode.Remove(4, 1).Remove(5, 1).Remove(10, 1).Remove(10, 1);

                result.value = ActivationCode;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Splits a general activation code and stores its embedded pairs for package. Codes longer
        /// than 12 characters give up a client net number and a day count, plus a software type
        /// when they are exactly 16 characters long. Codes of 10 to 12 characters come back
        /// unchanged. Null, empty or shorter codes also come back unchanged but with an information
        /// entry. With a 16-character input c0..c15, the software type is c15+c0, the client net
        /// number is c14+c1 and the day count is c13+c6. The returned code is c2..c5 followed by
        /// c7..c12, 10 characters in all.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> RemoveDays(string activationCode, Package package)
        {
            // Line is a progress label logged with the code if an exception occurs. Its values
            // only name positions and are not in order.
            var Line = 10000;
            // The value starts as the input, so every early return and the catch hand back the
            // caller's original code.
            var result = new ReturnedSaveFuncInfoWithValue<string>() { value = activationCode }; ;
            try
            {
                if (string.IsNullOrEmpty(activationCode))
                {
                    result.AddInformation("string.IsNullOrEmpty(activationCode)", "");
                    return result;
                }
                Line = 10001;
                if (activationCode.Length < 10)
                {
                    result.AddInformation("activationCode.Length < 10", "");
                    return result;
                }
                Line = 2;
                // Only codes longer than 12 characters carry embedded values. Codes of 10 to 12
                // characters skip to the end and are returned as given.
                if (activationCode.Length > 12)
                {
                    Line = 3;

                    // Exactly 16 characters means the code has an outer software-type pair. Any
                    // other length above 12 stores "00" as the software type and keeps all
                    // characters for the next step.
                    if (activationCode.Length == 16)
                    {
                        Line = 4;

                        result.AddReturnedValue(SetSoftWareType(activationCode.Substring(activationCode.Length - 1, 1) + activationCode.Substring(0, 1), package), ReturnedState.Normal);
                        Line = 5;

                        activationCode = activationCode.Remove(0, 1);
                        Line = 6;

                        activationCode = activationCode.Remove(activationCode.Length - 1, 1);
                    }
                    else
                    {
                        result.AddReturnedValue(SetSoftWareType("00", package), ReturnedState.Normal);

                    }


                    Line = 8;

                    // The client net number is the current last character followed by the first,
                    // and then both are dropped. For a 16-character input this gives c14+c1.
                    result.AddReturnedValue(SetClientNetNumber(activationCode.Substring(activationCode.Length - 1, 1) + activationCode.Substring(0, 1), package), ReturnedState.Normal);
                    Line = 9;

                    activationCode = activationCode.Remove(0, 1);

                    Line = 10;

                    activationCode = activationCode.Remove(activationCode.Length - 1, 1);

                    Line = 11;

                    // Indices 4 and 11 need at least 12 characters after the strips. That means a
                    // length of 16, or 14 and up for other lengths, where only the client pair was
                    // stripped. For a 16-character input this reads c13+c6, and a parsed 0 is
                    // stored as "99".
                    result.AddReturnedValue(SetNumberOfDays(Utilities.ParseToShort(activationCode.Substring(11, 1) + activationCode.Substring(4, 1), 0), package), ReturnedState.Normal);

                    Line = 12;

                    // Remove(4) drops the day digit at index 4. The digit that was at index 11 has
                    // now shifted to 10, so the second Remove drops it, leaving 10 characters from
                    // a 16-character input.
                    activationCode = activationCode.Remove(4, 1).Remove(10, 1);

                    Line = 13;

                    result.value = activationCode;
                }

                Line = 14;

                result.value = activationCode;
            }
            catch (Exception ex)
            {
                // Logs the progress label and the code as it stood when the failure happened,
                // which may already be shortened. The result still holds the original code.
                Log.Error(ex, "{@Line},{@activationCode}", Line, activationCode);
                result.AddReturnedValue(ex, "");

            }

            return result;
        }

        #endregion

        #region RegisterActivationCode

        /// <summary>
        /// Reads the serial straight from the package's registry object with no cache, and returns
        /// 0 on an exception. SetLKSerial calls it to check what was actually stored.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<long> GetLKSerial(Package package)
        {
            var result = new ReturnedSaveFuncInfoWithValue<long>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                var value = returnedInfo.value.GetLkSerial();
                result.value = value;

            }
            catch (Exception ex)
            {
                result.value = 0;

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Stores the serial for package and then checks it by reading it back. A demo package gets
        /// the fixed 1234567890 whatever value is passed; otherwise value is stored, 0 included.
        /// When the read-back differs from value, new software serials are generated and saved for
        /// Accounting, Hozor and Scale. For example, a demo call with 555 reads back 1234567890 and
        /// triggers that regeneration.
        /// </summary>
        public static ReturnedSaveFuncInfo SetLKSerial(Package package, long value, bool ignoreHttpExceptions)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                // Demo.IsDemo receives a null owner here, unlike its calls in ApplicationType.
                var returnedInfo = Demo.IsDemo(null, package, ignoreHttpExceptions);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                var regobject = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(regobject, ReturnedState.Normal);

                RegistryObject regobj = regobject.value;
                if (returnedInfo.value)
                {
                    result.AddReturnedValue(regobj.SetLkSerial(1234567890, package), ReturnedState.Normal);
                    CLSRegistry.SetRegObject(regobj, package);

                }
                else if (value == 0)
                {
                    result.AddReturnedValue(regobj.SetLkSerial(0, package), ReturnedState.Normal);
                    CLSRegistry.SetRegObject(regobj, package);
                }
                else
                {
                    result.AddReturnedValue(regobj.SetLkSerial(value, package), ReturnedState.Normal);
                    CLSRegistry.SetRegObject(regobj, package);
                }

                var rr = GetLKSerial(package);
                result.AddReturnedValue(rr, ReturnedState.Normal);

                // This also holds when GetLKSerial fails and returns 0 for a nonzero value.
                if (rr.value != value)
                {
                    //Accounting
                    var resultAccountingSS = SoftwareSerialManager.Generate_SoftwareSerial_Accounting();
                    result.AddReturnedValue(resultAccountingSS, ReturnedState.Normal);
                    var AccountingSoftwarerSerial = resultAccountingSS.value;

                    // Each generated serial is saved without checking the status of its
                    // generation. An exception stops the sequence and leaves the remaining
                    // packages' serials unchanged.
                    result.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Accounting(AccountingSoftwarerSerial), ReturnedState.Normal);

                    //Hozor
                    var resultHozorSS = SoftwareSerialManager.Generate_SoftwareSerial_Hozor();
                    result.AddReturnedValue(resultHozorSS, ReturnedState.Normal);
                        var HooshYarSoftwarerSerial = resultHozorSS.value;


                    result.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Hozor(HooshYarSoftwarerSerial), ReturnedState.Normal);

                    //Scale
                    var resultScaleSS = SoftwareSerialManager.Generate_SoftwareSerial_Scale();
                    result.AddReturnedValue(resultScaleSS, ReturnedState.Normal);
                    var ScaleSoftwarerSerial = resultScaleSS.value;
                    
                    result.AddReturnedValue(SoftwareSerialManager.SetSoftwareSerial_Scale(ScaleSoftwarerSerial), ReturnedState.Normal);
                      
                }


            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        #region Accounting 

        /// <summary>
        /// Always reads Package.Accounting, with no cache, and returns "" on an exception.
        /// ApplicationType compares this text with each rebuilt edition code.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetAccountingActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Accounting);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.value = regobj.GetAccountingActivationCode();
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Null or empty input returns an empty result without touching the registry, so a stored
        /// code cannot be cleared through this method. Otherwise the code is written into the
        /// registry object of whichever package is passed, while GetAccountingActivationCode always
        /// reads Package.Accounting.
        /// </summary>
        public static ReturnedSaveFuncInfo SetAccountingActivationCode(string value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return result;
                }

                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetAccountingActivationCode(value), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);

            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        #endregion

        #region Hooshyar
        /// <summary>
        /// Reads the stored code of Package.Tolid, with no cache, and returns "" on an exception.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetTolidActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Tolid);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.value = regobj.GetTolidActivationCode();
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }
        /// <summary>
        /// Unlike the accounting setter, this accepts null or empty input and passes it to the
        /// registry object before saving Package.Tolid.
        /// </summary>
        public static ReturnedSaveFuncInfo SetTolidActivationCode(string value)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Tolid);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetTolidActivationCode(value), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, Package.Tolid);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        #endregion

        #region BarCodeActivation

        /// <summary>
        /// The registry object's getter returns a wrapped result here. Only its value is taken, so
        /// any messages it carries are not merged into this result.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetBarCodeActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.BarCode);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                var value = returnedInfo.value.GetBarcodeActivationCode().value;
                result.value = value;

            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Writes value for Package.BarCode, passes that package to the registry object's setter as
        /// well, and then saves.
        /// </summary>
        public static ReturnedSaveFuncInfo SetBarCodeActivationCode(string value)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.BarCode);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetBarcodeActivationCode(value, Package.BarCode), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, Package.BarCode);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        #endregion

        #region ScaleActivation
        /// <summary>
        /// Reads the code of Package.Scale, with no cache, and returns "" on an exception.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetScaleActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Scale);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.value = regobj.GetScaleActivationCode();
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }
        /// <summary>
        /// Stores value as given for Package.Scale and saves it. It does not take digits out of the
        /// code the way RemoveScaleNoAndDays does.
        /// </summary>
        public static ReturnedSaveFuncInfo SetScaleActivationCode(string value)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Scale);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetScaleActivationCode(value), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, Package.Scale);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }
        #endregion

        #region CallerID
        /// <summary>
        /// Always loads Package.CallerId and returns "" on an exception.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetCallerIDActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.CallerId);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.value = regobj.GetCallerIdActivationCode();
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }
        /// <summary>
        /// The caller chooses the package here, whereas GetCallerIDActivationCode always loads
        /// Package.CallerId. The same package goes to the registry object's setter and to
        /// SetRegObject.
        /// </summary>
        public static ReturnedSaveFuncInfo SetCallerIDActivationCode(string value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();
    
            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetCallerIdActivationCode(value, package), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                result.AddReturnedValue(ex, "");
            }
    
            return result;
        }

        #endregion

        #region Special
        /// <summary>
        /// Always loads Package.Special, with no cache, and returns "" on an exception.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetSpecialActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Special);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.value = regobj.GetSpecialActivationCode();
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// Passes value unchecked to the registry object of Package.Special and saves it.
        /// </summary>
        public static ReturnedSaveFuncInfo SetSpecialActivationCode(string value)
        {
            var result = new ReturnedSaveFuncInfo();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Special);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetSpecialActivationCode(value), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, Package.Special);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        #endregion

        #region Hozoor
        /// <summary>
        /// Loads Package.Hozoor and returns its Hoghogh code, or "" on an exception.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<string> GetHoghoghActivationCode()
        {
            var result = new ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(Package.Hozoor);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.value = regobj.GetHoghoghActivationCode();
            }
            catch (Exception ex)
            {
                result.value = "";

                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }

            return result;
        }

        /// <summary>
        /// The caller chooses the package, while the getter always reads Package.Hozoor. Unlike the
        /// CallerID setter, the package is passed only to GetRegObject and SetRegObject, not to
        /// SetHoghoghActivationCode.
        /// </summary>
        public static ReturnedSaveFuncInfo SetHoghoghActivationCode(string value, Package package)
        {
            var result = new ReturnedSaveFuncInfo();
          
            try
            {
                var returnedInfo = CLSRegistry.GetRegObject(package);
                result.AddReturnedValue(returnedInfo, ReturnedState.Normal);

                RegistryObject regobj = returnedInfo.value;
                result.AddReturnedValue(regobj.SetHoghoghActivationCode(value), ReturnedState.Normal);
                CLSRegistry.SetRegObject(regobj, package);
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                Log.Error(ex, "");
            }
            
            return result;
        }
        #endregion

        #endregion

        #region convertors

        /// <summary>
        /// Formats a short as exactly two characters when it is between 0 and 99: 7 gives "07" and
        /// 42 gives "42". Values above 99 give "00". Negative values match no branch and give "".
        /// </summary>
        public static string Convert2String(short number)
        {
            try
            {
                string result = "";
                if ((number >= 0 && number <= 9))
                {
                    result = ("0" + number.ToString());
                }
                else if ((number >= 10 && number <= 99))
                {
                    result = number.ToString();
                }
                else if ((number > 99))
                {
                    result = "00";
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }

        #endregion

        #region NumberofDays

        /// <summary>
        /// Caps a day count at the days left until ExpiredDate. An expiry at or before now gives 0.
        /// Otherwise Days is compared with the day difference that Visual Basic's DateDiff reports
        /// from now to ExpiredDate. With Days 30 and 10 days left the result is 10; with Days 5 and
        /// 10 left it is 5. If the difference comes out 0, Days is returned unchanged, for example
        /// 30.
        /// </summary>
        private static short ChoiceExpiredDayes(short Days, DateTime ExpiredDate)
        {
            try
            {
                var currentDate = DateTime.Now;

                if (ExpiredDate <= currentDate)
                {
                    return 0;
                }

                else
                {
                    short DateDays = 0;
                    // Convert.ToInt16 throws OverflowException for more than 32767 days, and the
                    // catch turns that into 0. Now is read again here, separately from currentDate
                    // above.
                    DateDays = Convert.ToInt16(Microsoft.VisualBasic.DateAndTime.DateDiff(Microsoft.VisualBasic.DateInterval.Day, Microsoft.VisualBasic.DateAndTime.Now, ExpiredDate, Microsoft.VisualBasic.FirstDayOfWeek.Sunday, Microsoft.VisualBasic.FirstWeekOfYear.Jan1));

                    if (Days > DateDays)
                    {
                        if (DateDays > 0)
                        {
                            return DateDays;
                        }
                        else
                        {
                            return Days;
                        }
                    }
                    else
                    {
                        return Days;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return 0;
            }
        }

        #endregion
        #endregion

    }
}
