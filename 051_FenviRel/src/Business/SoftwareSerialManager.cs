/*
 * Keeps the software serials and activation codes for the Accounting and Hozoor packages inside
 * the lock information that EnvironmentBusiness loads and saves for each package. Every method
 * reads that record, changes some fields and writes the whole record back, so the record is the
 * state they all share, and later writes replace fields written by earlier calls. New serials are
 * built from a fresh Guid turned into a number, cut to its last 10 digits, given a fixed prefix
 * and the version, and closed with a checksum. The two Set…SoftwareSerialAsync methods check
 * activation codes through CLSActivation and report the resulting level and extra facilities.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;
using JALLEDEX;

namespace FenviRel.Business
{
    public class SoftwareSerialManager
    {
        /// <summary>
        /// Counts one run for the package: NumberOfDemoRun always goes up by one, and X125 works as
        /// a counter that, once past 1000, starts again at 1 and causes new Hozoor and Accounting
        /// serials to be generated. Errors other than cancellation are logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CountAsync(string version, Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                lkInfo.NumberOfDemoRun += 1;
                // Example: a stored X125 of 1000 becomes 1001 with no new serials; on the next
                // call 1001 is greater than 1000, so X125 is set to 1 and both serials are
                // replaced.
                if (lkInfo.X125 > 1000)
                {
                    lkInfo.X125 = 1;
                    // Each Generate call reads and saves the lock information itself, and then
                    // stores the new serial again through its own setter; the new value is also
                    // copied into lkInfo here so the save at the end keeps it.
                    var temp = await Generate_SoftwareSerial_HozorAsync(version, token).ConfigureAwait(false);
                    ret.AddReturnedValue(temp);
                    lkInfo.SoftwareSerialHozor = temp.value;

                    var temp_2 = await Generate_SoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false);
                    ret.AddReturnedValue(temp_2);
                    lkInfo.SoftwareSerialAccounting = temp_2.value;
                }
                else
                    lkInfo.X125 += 1;

                // lkInfo is saved last, so the stored record ends with this method's X125 and
                // NumberOfDemoRun values and the serials copied in above.
                await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed on to the caller without being logged, here and in the
                // other methods that have this catch.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Adds one to X125 in the stored lock information for the package. Unlike most methods
        /// here, a failure other than cancellation is logged and returned inside the result instead
        /// of being thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResetCountAsync(Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var r = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                r.X125 += 1;
                await EnvironmentBusiness.SetLockInformationAsync(r, package, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns the stored Accounting serial when it is already valid for this version, and
        /// otherwise counts a run and generates and stores a new one. Errors other than
        /// cancellation are logged and carried in the result, and the value is never null on
        /// return.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_AccountingAsync(string version, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<string> ret = new() { value = "" };
            try
            {
                bool SoftwareSerialHasBeenChanged = false;
                var r = await EnvironmentBusiness.GetLockInformationAsync(Package.Accounting, token).ConfigureAwait(false);
                // Only the digits of the stored serial are kept; when there is no lock information
                // or no serial, the check starts from an empty string.
                var shoghol = PacketParser.Text.RemoveNoNumbers(r?.SoftwareSerialAccounting ?? "");

                // Example: with version "0307", a stored 17-digit serial whose characters at index
                // 2 to 5 are "0307" is returned unchanged, and nothing is counted or saved.
                if (shoghol.Length == 17 && shoghol.Substring(2, 4) == version)
                {
                    ret.value = shoghol;
                    return ret;
                }

                // Reached only when the stored serial failed the check above, so each miss also
                // counts as a run.
                await CountAsync(version, Package.Accounting, token).ConfigureAwait(false);
                // A serial of the wrong length is replaced first; the version check below then
                // reads the new value, since shoghol now holds it.
                if (shoghol.Length != 17)
                {
                    var temp = await Generate_SoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false);
                    ret.value = temp.value;
                    ret.AddReturnedValue(temp);
                    shoghol = temp.value;
                    if (r != null)
                    {
                        r.SoftwareSerialAccounting = shoghol;
                        SoftwareSerialHasBeenChanged = true;
                    }
                }
                // Substring(2, 4) needs at least six characters, and the replacement above is what
                // supplies them when the stored serial was too short.
                if (shoghol.Substring(2, 4) != version)
                {
                    var temp = await Generate_SoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false);
                    ret.value = temp.value;
                    shoghol = temp.value;
                    if (r != null)
                    {
                        r.SoftwareSerialAccounting = shoghol;
                        SoftwareSerialHasBeenChanged = true;
                    }
                }
                // The snapshot read at the start is saved only when a serial in it was replaced,
                // and only when a record existed to hold it.
                if (SoftwareSerialHasBeenChanged && r != null)
                    await EnvironmentBusiness.SetLockInformationAsync(r, Package.Accounting, token).ConfigureAwait(false);
                ret.value = shoghol;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                // Keeps the promise of a non-null string even when an exception left the value
                // unset.
                if (ret.value == null)
                    ret.value = "";
            }
            return ret;
        }

        /// <summary>
        /// Builds a new Accounting serial, stores it in the lock information and returns it.
        /// ResetCountAsync runs first, so generating a serial also adds one to X125. Failures other
        /// than cancellation are logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> Generate_SoftwareSerial_AccountingAsync(string version, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {
                ret.AddReturnedValue(await ResetCountAsync(Package.Accounting, token).ConfigureAwait(false));
                ret.value = Guid.NewGuid().ToString();
                var r = SharedActivation.LKLogics.SoftwareSerialManager.Conv2Number(ret.value).ToString();
                // Strings.Right keeps the last 10 characters of the number's text, or the whole
                // text when it is shorter.
                ret.value = Microsoft.VisualBasic.Strings.Right(r, 10);

                // The serial reads as ActivationStaticVersion, then "01", then the version, then
                // the 10 digits; the checksum for that string is appended next.
                ret.value = SharedActivation.LKLogics.SoftWareSerial.ActivationStaticVersion + "01" + version + ret.value;
                ret.value += CheckSumManager.CreateCheckSum(ret.value);
                // Storing happens through a fresh read and write of the lock information, so the
                // serial is saved even if the caller never saves its own copy.
                ret.AddReturnedValue(await SetSoftwareSerialAccountingAsync(ret.value, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Reads the current Accounting lock information, replaces only SoftwareSerialAccounting
        /// and saves it back; failures are logged and rethrown.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SetSoftwareSerialAccountingAsync(string value, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var r = await EnvironmentBusiness.GetLockInformationAsync(Package.Accounting, token).ConfigureAwait(false);
                r.SoftwareSerialAccounting = value;
                await EnvironmentBusiness.SetLockInformationAsync(r, Package.Accounting, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Sets the Accounting serial, checks the main activation code and each optional facility
        /// code, and fills an AccountingPackageClass with the level and the facilities whose codes
        /// match. The lock information is saved only when no step reported an error, and an
        /// exception is logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> SetAccountingSoftwareSerialAsync(string softwareSerial, string activationCode, List<PackageContainer>? packages, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> res = new() { value = new AccountingPackageClass() };
            try
            {
                // When no lock information is stored yet, a new empty record is used, so LkSerial
                // below is the default of that record.
                var lkInfo = await EnvironmentBusiness.GetLockInformationAsync(Package.Accounting, token).ConfigureAwait(false) ?? new();
                lkInfo.SoftwareSerialAccounting = softwareSerial;

                // The value RemoveDaysAsync returns, not the code passed in, is what gets stored
                // and used to work out the level.
                var access_remove_days = await CLSActivation.RemoveDaysAsync(activationCode, Package.Accounting, lkInfo, true, token).ConfigureAwait(false);
                res.AddReturnedValue(access_remove_days);
                lkInfo.AccountingActivationCode = access_remove_days.value;

                // The level comes from the serial, the lock serial as text and the processed
                // activation code together.
                var appType = await CLSActivation.ApplicationTypeAsync(softwareSerial, lkInfo.LkSerial.ToString(), access_remove_days.value).ConfigureAwait(false);
                res.AddReturnedValue(appType);

                res.value.Level = appType.value;
                res.value.LkSerial = lkInfo.LkSerial;
                res.value.SoftwareSerial = softwareSerial;

                // The activation date is set to now only for the ForoshgahiSade,
                // ForoshgahiMotavaset, ForoshgahiPishrafteh and Jame levels; other levels leave it
                // unchanged.
                if (appType.value == Level_Accounting.ForoshgahiSade ||
                    appType.value == Level_Accounting.ForoshgahiMotavaset ||
                    appType.value == Level_Accounting.ForoshgahiPishrafteh ||
                    appType.value == Level_Accounting.Jame ||
                    appType.value == Level_Accounting.Jame)
                {
                    var setActiveDate = await CLSActivation.SetActiveDateAsync(DateTime.Now, Package.Accounting, token).ConfigureAwait(false);
                    res.AddReturnedValue(setActiveDate);
                }
                // Any error from the steps above stops the method before the facilities are
                // handled and before anything is saved.
                if (res.HasError)
                    return res;

                // A null or empty list skips the facility step, and the record is then saved with
                // only the main serial and activation code changed.
                if (packages?.Any() == true)
                {
                    if (res.HasError)
                        return res;

                    string originalActivationCode = "";
                    foreach (var item in packages)
                    {
                        // Each facility code is processed with a null package, unlike the main
                        // code, which is processed for Package.Accounting.
                        var access_rd = await CLSActivation.RemoveDaysAsync(item.ActivationCode, null, lkInfo, true, token).ConfigureAwait(false);
                        res.AddReturnedValue(access_rd);

                        // Facilities not listed below still have their RemoveDaysAsync result
                        // added to the errors, but set no field and appear in no result entry.
                        switch (item.Facility)
                        {
                            case EnLK_SpecialFacilities.Cheque:
                                lkInfo.Cheque_KhazaneActivationCode = access_rd.value;
                                // The code the facility should have is rebuilt from the serial,
                                // the lock serial and the current date; only an exact match marks
                                // the facility as active in the result, while the processed code
                                // is stored either way.
                                originalActivationCode = ActivationCodeClass.GetActivationCheque_Khazane(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Cheque = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.Aghsat:
                                lkInfo.AghsatActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationAghsat(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Installment = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.AdvancedFinance:
                                lkInfo.SpecialActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationAccountingPishrafte(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.AdvanceFinance = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.Depot:
                                lkInfo.ProductDepot_PishraftehActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationProductDepot_Pishrafteh(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Depot = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.Service:
                                lkInfo.ServiceActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationService(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Service = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.Tax:
                                lkInfo.TaxActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationTax(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Tax = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.باشگاه_مشتريان:
                                lkInfo.CustomerClubActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationCustomerClub(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.CustomerClub = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.شماره_گیر:
                                lkInfo.CallerIdActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationCallerId(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.CallerId = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.شماره_سريالي:
                                lkInfo.ProductSerialActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationProductSerial(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Serial = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.چند_نرخی_ارزی:
                                lkInfo.MultiCurrencyActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationMultiCurrency(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.MultiCurrency = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.تلفن_گويا:
                                lkInfo.VoiceCallActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationVoiceCall(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.VoiceCall = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.توليد:
                                lkInfo.TolidActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationTolid(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Tolid = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.بارکد:
                                lkInfo.BarcodeActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationBarcode(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.Barcode = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            // Unlike the other cases, the Scale entry is set in the result without
                            // a comparison, using whatever originalActivationCode holds at that
                            // point.
                            case EnLK_SpecialFacilities.باسکول:
                                lkInfo.ScaleActivationCode = access_rd.value;
                                res.value.Scale = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                            case EnLK_SpecialFacilities.بایگانی_مدارک:
                                lkInfo.FileInfoArchiveActivationCode = access_rd.value;
                                originalActivationCode = ActivationCodeClass.GetActivationFileInfoArchive(softwareSerial, lkInfo.LkSerial.ToString(), DateTime.Now, AccountingPackage.General);
                                if (originalActivationCode == access_rd.value)
                                    res.value.FileInfoArchive = new PackageContainer(item.Facility, true, originalActivationCode);
                                break;
                        }
                    }
                }
                // Errors from any facility step stop the save, so none of the codes gathered above
                // is written.
                if (res.HasError)
                    return res;

                await EnvironmentBusiness.SetLockInformationAsync(lkInfo, Package.Accounting, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Attendance version of the Accounting setter: stores the Hozoor serial, processes the
        /// activation code, and reports the Hozoor level and lock serial. The record is saved only
        /// when no step reported an error, and exceptions are logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync(string softwareSerial, string activationCode, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<AttendancePackageClass> res = new() { value = new AttendancePackageClass() };
            try
            {
                var lkInfo = await EnvironmentBusiness.GetLockInformationAsync(Package.Hozoor, token).ConfigureAwait(false) ?? new();
                lkInfo.SoftwareSerialHozor = softwareSerial;

                var access_remove_days = await CLSActivation.RemoveDaysAsync(activationCode, Package.Hozoor, lkInfo, true, token).ConfigureAwait(false);
                res.AddReturnedValue(access_remove_days);
                lkInfo.HoghoghActivationCode = access_remove_days.value;

                // Unlike the Accounting level check, this one also passes whether the lock
                // information is marked as demo.
                var access_levelHozor = await CLSActivation.ApplicationHozorTypeAsync(softwareSerial, lkInfo.LkSerial.ToString(), access_remove_days.value, lkInfo.IsDemo).ConfigureAwait(false);
                res.AddReturnedValue(access_levelHozor);

                res.value.LevelHozor = access_levelHozor.value;
                res.value.LkSerial = lkInfo.LkSerial;
                res.value.SoftwareSerialHozor = softwareSerial;
                // Any level other than None counts as active and sets the Hozoor activation date
                // to now.
                if (access_levelHozor.value != LevelHozor.None)
                {
                    var setActiveDate = await CLSActivation.SetActiveDateAsync(DateTime.Now, Package.Hozoor, token).ConfigureAwait(false);
                    res.AddReturnedValue(setActiveDate);
                }
                if (res.HasError)
                    return res;

                // Saved after the HasError check, so a failed activation leaves the stored serial
                // and code as they were.
                await EnvironmentBusiness.SetLockInformationAsync(lkInfo, Package.Hozoor, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;
        }
        /// <summary>
        /// Always builds and stores a new Hozoor serial instead of reading the stored one, and adds
        /// one to X125 through ResetCountAsync first. Failures other than cancellation are logged
        /// and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_HozorAsync(string version, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {
                ret.AddReturnedValue(await ResetCountAsync(Package.Hozoor, token).ConfigureAwait(false));
                ret.value = Guid.NewGuid().ToString();
                var r = SharedActivation.LKLogics.SoftwareSerialManager.Conv2Number(ret.value).ToString();
                ret.value = Microsoft.VisualBasic.Strings.Right(r, 10);
                // The prefix here is ActivationStaticVersion followed by "05", whereas
                // Generate_SoftwareSerial_HozorAsync starts its serial with "05" alone.
                ret.value = SharedActivation.LKLogics.SoftWareSerial.ActivationStaticVersion + "05" + version + ret.value;
                ret.value += CheckSumManager.CreateCheckSum(ret.value);
                ret.AddReturnedValue(await SetSoftwareSerial_HozorAsync(ret.value, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.value = "";
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }



        /// <summary>
        /// Builds a Hozoor serial of "05", the version, 10 digits and a checksum, stores it through
        /// SetSoftwareSerial_HozorAsync and returns it; X125 is raised by one first. This is the
        /// generator CountAsync uses for Hozoor.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> Generate_SoftwareSerial_HozorAsync(string version, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {
                ret.AddReturnedValue(await ResetCountAsync(Package.Hozoor, token).ConfigureAwait(false));
                ret.value = Guid.NewGuid().ToString();
                // The number's text passes through Conversion.Fix, which keeps only its integer
                // part, before the last 10 characters are taken.
                ret.value = Microsoft.VisualBasic.Strings.Right(Microsoft.VisualBasic.Conversion.Fix(SharedActivation.LKLogics.SoftwareSerialManager.Conv2Number(ret.value).ToString()).ToString(), 10);
                ret.value = "05" + version + ret.value;
                ret.value += CheckSumManager.CreateCheckSum(ret.value);
                ret.AddReturnedValue(await SetSoftwareSerial_HozorAsync(ret.value, token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ret.value = "";
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Reads the current Hozoor lock information, replaces only SoftwareSerialHozor and saves
        /// it. With no separate catch for cancellation, a cancelled call is logged like any other
        /// failure before being rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetSoftwareSerial_HozorAsync(string value, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var r = await EnvironmentBusiness.GetLockInformationAsync(Package.Hozoor, token).ConfigureAwait(false);
                r.SoftwareSerialHozor = value;
                await EnvironmentBusiness.SetLockInformationAsync(r, Package.Hozoor, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }
    }
}
