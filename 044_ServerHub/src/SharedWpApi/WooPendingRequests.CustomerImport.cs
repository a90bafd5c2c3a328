/*
 * Resolves a WooCommerce customer id to a local customer Guid, and creates and saves a new local
 * customer when no existing one can be matched. It tries, in order: the saved mapping table, a
 * Guid stored in the customer's meta data, and matches by username, email, first and last name,
 * and billing phone. Only when all of these fail does it build a new customer, send it as a save
 * packet and wait for the save confirmation. When an order id is given, order notes are posted
 * along the way and once more at the end. Messages, errors and the exception, if any, all collect
 * in one result object, while the StringBuilder gathers a trace that goes into the error log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.TransferLayer;
using Serilog;
using WooCommerceNET.WooCommerce.v3;
using Customer = WooCommerceNET.WooCommerce.v3.Customer;
using Server.Core;
using Cus = WooCommerceNET.WooCommerce.v3.Customer;

namespace SharedWpApi
{
    #region  WooChangeRequest
    public partial class WooPendingRequests
    {
        /// <summary>
        /// Returns the local customer Guid in ret.value, or Guid's default when nothing is
        /// resolved. Errors and warnings are reported through ret rather than thrown, because every
        /// exception is caught below. A positive orderId turns on the order notes. scapeWpSemaphore
        /// only shortens the save-confirmation wait. sender appears only in the text of the
        /// null-customer exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> ImportCustomerFromWordPress(WooInstance instance, StringBuilder sb, int id, CancellationToken token, int orderId = 0, string sender = null, bool scapeWpSemaphore = false)
        {
            // Declared with a using statement, so the monitor spans the whole method and is
            // disposed on every return path.
            using var mtr = new JaegerMonitor(nameof(ImportCustomerFromWordPress));
            // p is a progress checkpoint that is updated before each risky step. The catch block
            // writes it into the error log, so it shows how far the import got. Keep the values
            // distinct when adding steps.
            int p = 0;
            var connection = instance.connection;
            // cfg stays default when there is no live connection. The catch block therefore reads
            // cfg?.Name, while the later cfg.DepId uses are only reached after the connection
            // check below has returned early for that case.
            var cfg = connection == default || connection.IsDisposed ? default : await connection.GetUserAsync();
            ReturnedSaveFuncInfoWithValue<Guid> ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            // Timed from here so the final note in finally reports the elapsed time for the whole
            // import, including the early returns.
            var sp = Stopwatch.StartNew();
            try
            {
                // Order notes are discarded tasks that are never awaited, so the import goes on
                // without waiting for them and is not affected if posting them fails.
                if (orderId > 0)
                {
                    //send message 
                    _ = SaveOrderNoteAsync("ImportCustomerFromWordPress", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                    {
                        added_by_user = false,
                        author = AuthorName,
                        customer_note = false,
                        date_created = DateTime.Now,
                        note = "\r\n" +
                                $"در حال دریافت طرف حساب({id})" +
                               $"({orderId})فاکتور" +
                               " و انتقال آن به هاست belrirex...\r\n" +
                                $"Time:{DateTime.Now:O}"
                    });
                }
                p = 2;
                // Checked after cfg was read. With no usable connection there is nothing to send a
                // save packet through, so the method stops here with an error in ret.
                if (connection == default || connection.IsDisposed)
                {
                    sb.AppendLine($"connection is null or disposed!");
                    ret.AddErrorTokenIsCancelled();
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("ImportCustomerFromWordPress", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = $"orderId:{orderId}\r\n" +
                               $"❌Error:Connection is null or disposed!\r\n" +
                               $"CustomerId:{id}\r\n" +
                                $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                $"Time:{DateTime.Now:O}"
                        });
                    }
                    return ret;
                }
                // A zero or negative id gives a warning and returns with no Guid. The warning text
                // points to the customer having been deleted on the WordPress side.
                if (id <= 0)
                {
                    var msg = $"Cus is Zero(0). CusId({id})\r\n" +
                                "احتمالا علت این است که طرف حساب فاکتور از ورد پرس حذف شده است.";
                    // The log level, Error or Warning, depends on the current date. Both branches
                    // log the same message.
                    if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                        Log.Error(msg);
                    else
                        Log.Warning(msg);
                    ret.AddWarning(msg);
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("ImportCustomerFromWordPress", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = $"orderId:{orderId}\r\n" +
                              $"❌Error:احتمالا طرف حساب از ورد پرس حذف شده است.!\r\n" +
                               $"CustomerId:{id}\r\n" +
                                $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                $"Time:{DateTime.Now:O}"
                        });
                    }
                    return ret;
                }

                var dep = Initializer.Dal.WooMapping.Get(WooEntityType.Customer, id, cfg.DepId);

                if (dep != default)
                {
                    p = 4;
                    // The mapping alone is not trusted. The local customer must still exist; if it
                    // has been removed, the method falls through and resolves the customer again
                    // from Woo data.
                    var cus1 = await instance.Dal.Cus.GetAsync(instance.DepId, dep.Guid);
                    if (cus1 != null)
                    {
                        ret.value = cus1.Guid;
                        if (orderId > 0)
                        {
                            //send message 
                            _ = SaveOrderNoteAsync("ImportCustomerFromWordPress", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                            {
                                added_by_user = false,
                                author = AuthorName,
                                customer_note = false,
                                date_created = DateTime.Now,
                                note = $"orderId:{orderId}\r\n" +
                                   $"✅طرف حساب در جدول مپینگ یافت شد.\r\n" +
                                  $"MappingGuid:{dep.Guid}\r\n" +
                                  $"CustomerId:{id}\r\n" +
                                  $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                  $"Time:{DateTime.Now:O}"
                            });
                        }
                        return ret;
                    }
                    else
                        cus1 = null;
                }



                p = 60;
                // Fetches the customer from the WooCommerce API. An error result is turned into an
                // exception, so it ends in the catch block with checkpoint 62.
                var wooResult = await instance.Instance().Customer_GetAsync(instance, id, sb, token);
                p = 61;

                if (wooResult.HasError)
                {
                    p = 62;
                    throw new Exception(wooResult.ErrorMessage);
                }
                p = 63;
                var wooCus = wooResult.value;
                p = 64;
                if (wooCus is null)
                {
                    p = 65;
                    throw new NullReferenceException("wooCus is null!!\r\n" +
                        "is valid than taken null cus !?\r\n" +
                       $"depId:{instance.DepId}\r\n" +
                       $"Id:{id}\r\n" +
                       $"Sender:{sender}");
                }
                p = 70;
                // The API may return an object whose id differs from the one requested. That is
                // treated as the customer not being found, and it throws rather than importing the
                // wrong customer.
                if (wooCus.id != id)
                {
                    p = 8;
                    throw new Exception($"cutomer with id({id})\r\n"
                                       + "not found on wordPress\r\n"
                                       + $"depID:{instance.DepId}\r\n"
                                       + "احتمالا این شخص بصورت دستی از سمت ورد پرس حذف شده است");
                }
                p = 71;
                sb.AppendLine($"wooCus.Id:{wooCus?.id}");
                // The meta data is written to the trace before the Guid lookup, so a bad or
                // duplicated Guid value can be seen in the logged StringBuilder.
                sb.AppendLine("MetaWithKeyGuid_Values:" + $"{string.Join(",", wooCus?.meta_data?.Select(n => n.ToString()))}");

                // SingleOrDefault throws if the meta data holds the key more than once, so a
                // duplicated "belrirex guid" entry sends the whole import to the catch block. A
                // missing key becomes Guid.Empty and skips this step.
                var guidvalue = wooCus?.meta_data?.SingleOrDefault(n => n.key == "belrirex guid")?.value?.ToString();
                // A missing key becomes the empty Guid so that the comparison below skips this
                // step. A value that is present but is not a Guid makes Guid.Parse throw, and the
                // import then ends in catch.
                if (guidvalue == null)
                    guidvalue = Guid.Empty.ToString();
                var wooCusGuid = Guid.Parse(guidvalue);
                p = 72;
                if (wooCusGuid != Guid.Empty)
                {
                    p = 73;
                    var tmp = await instance.Dal.Cus.GetAsync(instance.DepId, wooCusGuid);
                    p = 74;
                    if (tmp != null && tmp.Guid == wooCusGuid)
                    {
                        p = 75;
                        WebWooMapping webWooMapping = new WebWooMapping()
                        {
                            DepId = instance.DepId,
                            Guid = wooCusGuid,
                            Id = id,
                            WooEntityType = WooEntityType.Customer
                        };
                        p = 76;
                        var ret1 = ret;
                        var ires = await instance.Dal.WooMapping.SaveAsync(webWooMapping);
                        // Merges the mapping save's messages into ret. A failed save still returns
                        // the Guid found in meta data.
                        ret1.AddReturnedValue(ires);
                        p = 78;
                        ret.value = wooCusGuid;
                        p = 79;
                        if (orderId > 0)
                        {
                            //send message 
                            _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                            {
                                added_by_user = false,
                                author = AuthorName,
                                customer_note = false,
                                date_created = DateTime.Now,
                                note = "➡️طرف حساب از طریق Guid نوشته شده از قبل در MetaData بازیابی شد.\r\n" +
                                    $"Guid:{wooCusGuid}\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                            });
                        }

                        return ret;
                    }
                    else
                        tmp = null;
                }

                p = 80;
                // Start of the matching cascade. Each attempt passes a locally loaded candidate
                // and the Woo customer to the link method, and the first non-empty Guid wins. The
                // order (username, email, name, phone) therefore decides which local customer is
                // chosen when several could match.
                var cus = instance.Dal.Cus.LoadData(instance.DepId, wooCus.username);
                p = 81;
                var cusRet = await LinkExitsWpCustomerToExitsAccCustomerAsync(instance, cus, wooCus);
                p = 82;
                // The link result is merged into ret even when it did not match, so messages from
                // failed attempts stay visible in the final result.
                ret.AddReturnedValue(cusRet);
                p = 83;
                // A null Guid and the empty Guid are both treated as "no link", so the cascade
                // moves on to the next criterion.
                if ((cusRet.value ?? Guid.Empty) != Guid.Empty)
                {
                    ret.value = cusRet.value.Value;
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = "✅طرف حساب ورد پرس از طریق پیوند\r\n" +
                               "UserName\r\n" +
                               $"با مالی لینک شد.\r\n" +
                               $"Guid:{cusRet.value}\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                        });
                    }
                    return ret;
                }
                p = 84;
                // Same lookup as above, with only the email passed, in the fourth position. The
                // other filters are given as empty strings.
                var cusEquel = instance.Dal.Cus.LoadData(instance.DepId, string.Empty, string.Empty, wooCus.email);
                p = 85;
                cusRet = await LinkExitsWpCustomerToExitsAccCustomerAsync(instance, cusEquel, wooCus);
                p = 86;
                ret.AddReturnedValue(cusRet);
                p = 87;
                if ((cusRet.value ?? Guid.Empty) != Guid.Empty)
                {
                    ret.value = cusRet.value.Value;
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = "✅طرف حساب ورد پرس از طریق پیوند\r\n" +
                               "EMail\r\n" +
                               $"با مالی لینک شد.\r\n" +
                               $"Guid:{cusRet.value}\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                        });
                    }
                    return ret;
                }
                p = 88;
                // A name search can return several local customers. Each non-null one is tried in
                // the order returned until one links. A null list or an empty list skips this
                // step.
                var cusListEquel = await instance.Dal.Cus.GetAllAsync(instance.DepId, wooCus.first_name, wooCus.last_name);
                p = 89;
                if (cusListEquel?.Any() == true)
                {
                    foreach (var cusEquel1 in cusListEquel)
                    {
                        if (cusEquel1 != null)
                        {
                            p = 90;
                            cusRet = await LinkExitsWpCustomerToExitsAccCustomerAsync(instance, cusEquel1, wooCus);
                            ret.AddReturnedValue(cusRet);
                            if ((cusRet.value ?? Guid.Empty) != Guid.Empty)
                            {
                                ret.value = cusRet.value.Value;
                                if (orderId > 0)
                                {
                                    //send message 
                                    _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                                    {
                                        added_by_user = false,
                                        author = AuthorName,
                                        customer_note = false,
                                        date_created = DateTime.Now,
                                        note = "✅طرف حساب ورد پرس از طریق پیوند\r\n" +
                                            "Name/Family\r\n" +
                                            $"با مالی لینک شد.\r\n" +
                                            $"Guid:{cusRet.value}\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                                    });
                                }
                                return ret;
                            }
                        }
                    }
                }
                p = 100;
                // Phone matching is tried only when the Woo billing address exists and has a
                // phone. Here the phone goes in the third position of LoadData.
                if (!string.IsNullOrEmpty(wooCus.billing?.phone))
                {
                    var cus1 = instance.Dal.Cus.LoadData(instance.DepId, string.Empty, wooCus.billing.phone, string.Empty);
                    cusRet = await LinkExitsWpCustomerToExitsAccCustomerAsync(instance, cus1, wooCus);

                    ret.AddReturnedValue(cusRet);
                    if ((cusRet.value ?? Guid.Empty) != Guid.Empty)
                    {
                        ret.value = cusRet.value.Value;
                        if (orderId > 0)
                        {
                            //send message 
                            _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                            {
                                added_by_user = false,
                                author = AuthorName,
                                customer_note = false,
                                date_created = DateTime.Now,
                                note = "✅طرف حساب ورد پرس از طریق پیوند\r\n" +
                            "Billing.Phone\r\n" +
                            $"با مالی لینک شد.\r\n" +
                            $"Guid:{cusRet.value}\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                            });
                        }
                        return ret;
                    }
                    cus1 = null;
                }
                p = 9;
                // No existing customer matched, so a new one is built with a freshly generated
                // Guid. CreateNewCus fills it from the Woo customer, and the same Guid is later
                // used to wait for the save and to write the mapping.
                var newCus = new WebCus() { Guid = Guid.NewGuid() };
                await CreateNewCus(wooCus, newCus, cfg.DepId, token);
                if (newCus == null)
                {
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = "❌به هیچ روشی قادر به تشخیص طرف حساب فاکتور نشدم!\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                        });
                    }
                    return ret.AddError("Cus is null!!");
                }
                p = 11;
                var packet = WebCus.GenerateSaveRequest(new List<WebCus> { newCus }, 0).FirstOrDefault();
                p = 12;
                // Family must not be empty. It falls back first to the email and then to Mob1. For
                // example, an empty family and empty email with a mobile number set gives Family
                // equal to that mobile number; if all three are empty, the method throws.
                if (string.IsNullOrEmpty(newCus.Family))
                    newCus.Family = newCus.Email;
                if (string.IsNullOrEmpty(newCus.Family))
                    newCus.Family = newCus.Mob1;
                if (string.IsNullOrEmpty(newCus.Family))
                    throw new Exception("CustomerFamily is null!!");
                p = 13;

                // The waiter is keyed by the new customer's Guid and created before the send
                // starts. Its limit is 5_000 when scapeWpSemaphore is set and 30_000 otherwise.
                var clientSaveWaiter = new CustomerSaveWaiter(connection.Context, newCus.Guid, token, scapeWpSemaphore ? 5_000 : 30_000);
                // The packet is sent on a separate task that is not awaited. Any outcome of the
                // send reaches this method only through the waiter's result below.
                System.Threading.Tasks.Task.Run(() => SendPacketAsync(instance, sb, connection, packet));
                var sres = await clientSaveWaiter.SendSaveRequest();
                // A null result and a false status are handled the same way: both go to the
                // failure branch, which records an error and returns no Guid.
                if (sres?.SaveResultStatus == true)
                {
                    var dep1 = await instance.Dal.WooMapping.SaveAsync(new WebWooMapping()
                    {
                        DepId = cfg.DepId,
                        Guid = newCus.Guid,
                        Id = (int)(wooCus?.id ?? 0),
                        WooEntityType = WooEntityType.Customer

                    });
                    ret.value = newCus.Guid;
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = "💚طرف حساب فاکتور با موفقیت به هاست belrirex منتقل شد.\r\n" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                        });
                    }
                    return ret;
                }
                else
                {
                    if (orderId > 0)
                    {
                        //send message 
                        _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                        {
                            added_by_user = false,
                            author = AuthorName,
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = $"❌خطا در ایمپورت طرف حساب فاکتور وردپرس.\r\n" +
                               $"SaveResult==null:{sres == null}\r\n" +
                               $"Message:" + $"{sres?.Message}\r\nShortMessage:" + $"{sres?.Shortmessage}" +
                                    $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                        });
                    }
                    // The error text includes the host, the status, the message, the Woo id and
                    // the unsaved Guid, so a failed save can be traced without the order notes.
                    return ret.AddError("not! saveRes != null && saveRes.SaveResultStatus\r\n" +
                                        "نتیجه ذخیره سازی مشتری در ورد پرس ناموفق بوده!\r\n" +
                                        $"host:{instance?.HostName ?? "Null!!"}\r\n" +
                                        $"saveRes is null:{sres == null}\r\n" +
                                    $"result:" + $"{sres?.SaveResultStatus.ToString() ?? "Null!!"}\r\n" +
                                    $"ResulMessage:" + $"{sres?.Message}\r\n" +
                                    $"Id:{id}\r\n" +
                                    $"Guid:{newCus.Guid}");
                }

            }
            catch (Exception e)
            {
                // Every exception, including the ones thrown on purpose above, ends here. The
                // method then returns ret at the end instead of rethrowing, so callers must check
                // ret for errors.
                sb.AppendLine($"❌ExceptionOnImportCustomer:{e.Message}");
                ret.AddReturnedValue(e);
                // The error log is not awaited. It carries the user name, the checkpoint p, the
                // Woo id, the full trace and ret's messages gathered so far.
                _ = PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e, "#username_" + cfg?.Name + "\r\n" +
                    $"#line_{p}\r\n" +
                    $"#Id_{id}\r\n" + $"➡️sb:{sb}\r\n" +
                    "ret.Errors=>" + ret.ErrorMessage +
                   "\r\nret.Warnings=>" + ret.WarningMessage +
                    "\r\nret.Informations=>" + ret.InformationMessage);
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch path. An order
                // therefore always gets a closing note with the elapsed time and either ret's
                // error message or a success mark.
                if (orderId > 0)
                {
                    string str = "";
                    if (ret.HasError)
                        str = "❌Error=>" + ret.ErrorMessage;
                    else
                        str = "✅Success!";
                    _ = SaveOrderNoteAsync("CreateOrderAsync", sb, instance, orderId, new WooCommerceNET.WooCommerce.v3.OrderNote()
                    {
                        added_by_user = false,
                        author = AuthorName,
                        customer_note = false,
                        date_created = DateTime.Now,
                        note = $"ImportCustomerFromWordPress has been finished\r\n" +
                    $"⏰ElapsedTime:{sp.ElapsedMilliseconds}(ms)\r\n" +
                                $"TokenCanceled:{token.IsCancellationRequested}\r\n" + $"{str}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                    });
                }

            }
            // Reached only after the catch block, because every path through the try block returns
            // earlier.
            return ret;
        }
    }
    #endregion
}
