/*
 * Decides whether the barcode package is activated on a hardware lock. It returns an object that
 * carries the serials, a BarcodeResult flag and the messages gathered from every intermediate
 * call. If the demo check reports a non-empty error code other than "0" and the lock is not in
 * demo mode, it connects through a pre-client and compares a generated barcode code with the
 * client's. Otherwise it builds the expected code from the local serials and compares it with the
 * stored one. On a mismatch it clears the stored code, may show an activation form, then checks
 * again.
 */
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
    public class BarcodeLkActivatorBusiness:LkActivatorBaseBusiness
    {
        public BarcodeLkActivatorBusiness(string contextGuid, PacketParser.Entities.ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {

        }
        /// <summary>
        /// Each call's result is merged into the returned object through AddReturnedValue, so a
        /// caller sees the errors from every step as well as BarcodeResult.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<PacketParser.LkService.AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<PacketParser.LkService.AccountingPackageClass> returned = new ReturnedSaveFuncInfoWithValue<PacketParser.LkService.AccountingPackageClass>();
            try
            {
                returned.value = new PacketParser.LkService.AccountingPackageClass();
                var ress = await CheckDemoAsync(PacketParser.Entities.Package.BarCode, token);
                returned.AddReturnedValue(ress);
                var ret = await GetLockInformationAsync(PacketParser.Entities.Package.BarCode, token);
                returned.AddReturnedValue(ret);
                // This branch needs both conditions: a non-empty demo error code other than "0",
                // and lock information that is not in demo mode. It always returns from inside, so
                // the local-serial path below never runs here.
                if (ress.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(ress.value.TinyErrorCode) && !ret.value.IsDemo)
                {
                    LkPreClientConnectBusiness connectBusiness = new LkPreClientConnectBusiness(ContextGuid);
                    if (await connectBusiness.ConnectAsync(ClientManagerInstance, owner, PacketParser.Entities.Package.BarCode))
                    {
                        returned.value.SoftwareSerial = connectBusiness.Client.SoftSerial;
                        returned.value.LkSerial = connectBusiness.Client.LkSerial;
                        if ((await GetBarcodeActivationCodeAsync(connectBusiness.Client.SoftSerial, connectBusiness.Client.LkSerial.ToString(),
                                PacketParser.Entities.AccountingPackage.General, 0, 0, DateTime.Now, token))
                            .value == connectBusiness.Client.BarcodeActiveCode)
                        {
                            returned.value.BarcodeResult = true;
                            return returned;
                        }
                    }
                    // Reached when the connection fails or the generated code differs from the
                    // client's BarcodeActiveCode. The serials are copied again so the caller gets
                    // them either way.
                    returned.value.LkSerial = connectBusiness.Client.LkSerial;
                    returned.value.SoftwareSerial = connectBusiness.Client.SoftSerial;
                    returned.value.BarcodeResult = false;
                    return returned;
                }

                var soft = await GetSoftwareSerialAccountingAsync(token);
                returned.AddReturnedValue(soft);
                // The software serial is reduced with RemoveNoNumbers and trimmed before use. The
                // lock serial gets the same treatment and is then parsed into a long for the
                // result.
                string softSerial = PacketParser.Text.RemoveNoNumbers(soft.value).Trim();
                string lkSerial = (await GetLkSerialAsync(token))?.value.ToString()?
                    .RemoveNoNumbers()?.Trim();
                returned.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSerial);
                // The raw software serial and its reduced form are the first two arguments here.
                // The connected branch instead passes the client's software serial and lock
                // serial.
                var code = await GetBarcodeActivationCodeAsync(soft.value, softSerial, PacketParser.Entities.AccountingPackage.General, 0, 0, DateTime.Now,
                    token);
                var barcodeActiveCode = code.value;
                var returnedLockActiveCode = await GetActivationCodeAsync(PacketParser.Entities.Package.BarCode, token);
                returned.AddReturnedValue(returnedLockActiveCode);
                // A stored code that already matches the expected one means the package is active,
                // and nothing is changed.
                if (returnedLockActiveCode.value == barcodeActiveCode)
                {
                    returned.value.BarcodeResult = true;
                    return returned;
                }

                // The stored code is cleared before the demo re-check. In demo mode a fixed serial
                // number is then written for the barcode package.
                returned.AddReturnedValue(
                    await SetActivationCodeAsync("", PacketParser.Entities.Package.BarCode, token));
                var demo = await CheckDemoAsync(PacketParser.Entities.Package.BarCode, token);
                returned.AddReturnedValue(demo);
                if (demo.value.IsDemo)
                {
                    returned.AddReturnedValue(await SetSerialNumberAsync(1234567890, PacketParser.Entities.Package.BarCode, token));
                }

                await SetSoftwareSerialAccounting("", token);
                var res = await GetActivationCodeAsync(PacketParser.Entities.Package.BarCode, token);
                returned.AddReturnedValue(res);
                // An empty code read back after the clearing ends the check with BarcodeResult
                // false.
                if (string.IsNullOrEmpty(res.value))
                {
                    returned.value.BarcodeResult = false;
                    return returned;
                }
                var kk = await GetLockInformationAsync(PacketParser.Entities.Package.BarCode, token);
                returned.AddReturnedValue(kk);
                var inf = await GetLkInfoAsync(token);
                returned.AddReturnedValue(inf);
                // When the lock info does not report the barcode sub-package, the code is cleared
                // and an error is added. BarcodeResult is not assigned on this path.
                if (!inf.value.BarCode)
                {
                    returned.AddReturnedValue(
                        await SetActivationCodeAsync("", PacketParser.Entities.Package.BarCode, token));
                    returned.AddError("زیر بسته ی بارکد بر روی قفل سخت افزاری شما فعال نمی باشد");
                    return returned;
                }
                // Only an accepted activation form leads to a re-read. Success then needs the new
                // code to equal the expected code and CheckDaysAsync to return true.
                if (ClientManagerInstance.ShowActivationForm(returned.value, PacketParser.Entities.Package.BarCode))
                {
                    var codee = await GetActivationCodeAsync(PacketParser.Entities.Package.BarCode, token);
                    returned.AddReturnedValue(codee);
                    var ress2 = await CheckDaysAsync(PacketParser.Entities.Package.BarCode, token);
                    returned.AddReturnedValue(ress2);
                    if (codee.value== barcodeActiveCode && ress2.value)
                    {
                        returned.value.BarcodeResult = true;
                        return returned;
                    }
                }
                // Every remaining failure clears the stored code and raises the CRM event with the
                // lock serial and software serial joined.
                returned.AddReturnedValue(
                        await SetActivationCodeAsync("", PacketParser.Entities.Package.BarCode, token));
                FireOnProcessCrm(lkSerial + softSerial);
                returned.value.BarcodeResult = false;
                return returned;
            }
            catch (Exception e)
            {
                // Any exception is logged and added to the result, and the result is returned with
                // whatever fields were already filled.
                Serilog.Log.Error(e, "");
                returned.AddReturnedValue(e);
            }
            return returned;
        }
    }
}
