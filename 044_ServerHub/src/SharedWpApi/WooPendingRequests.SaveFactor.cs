/*
 * Imports one shop order into the accounting system over a live connection. SaveFactorAsync
 * fetches the order by id and returns early when a factor mapping already points to a stored
 * accounting order. Otherwise it builds a new WebOrder, resolves or imports its customer, adds a
 * reception when the order carries a transaction id, validates it, and sends a save packet whose
 * reply is awaited through an OrderWaiter. Progress goes into the shared StringBuilder and,
 * through discarded SaveOrderNoteAsync tasks, into notes on the shop order. The accumulated result
 * then decides the finally step: a factor mapping with the fetched order as metadata, or a failure
 * note listing the errors.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using ServerHub;
using ServerHub.Assistance;
using Server.Core.Connection;
using Serilog;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET.WooCommerce.v3;
using Order = WooCommerceNET.WooCommerce.v3.Order;
using OrderNote = WooCommerceNET.WooCommerce.v3.OrderNote;

namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        /// <summary>
        /// Returns success for a new import and for an order that was already imported. Every
        /// failure is reported through the returned errors rather than thrown, except failures
        /// before the outer try. The ignoreSemaphore flag is only passed through to
        /// CreateOrderAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveFactorAsync(ClsConnectionData connection_MESSAGES, string caller, StringBuilder sb, WooInstance instance, int id, bool ignoreSemaphore, SaveFactorParams @params, CancellationToken token)
        {
            using JaegerMonitor jaeger = new JaegerMonitor();

            // These two lines run before the try, so a failure here reaches the caller with no
            // order note and no finally step. The user's DepId keys the mapping lookups, and its
            // Name and Pass go into the tracking parameter later on.
            var connection = instance.connection;
            WebUser user = await connection.GetUserAsync();

            // Marks how far the import got. It appears in the exception log and in the
            // save-failure message, so the values only need to be unique, not sequential.
            var transferStepId = 0;
            // Collects every error in the run. The finally block reads its HasError to choose
            // between saving the mapping and writing a failure note.
            ReturnedSaveFuncInfo returnedArray = new ReturnedSaveFuncInfo();
            WooResult<Order> woofactorResult = null;
            WebOrder order = null;
            try
            {
                try
                {
                    // The notes are sent without awaiting them, so a failing note never stops the
                    // import. This one has customer_note set to true, so WooCommerce treats it as
                    // a note for the customer. The next one is private and carries the caller and
                    // the log gathered so far.
                    _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                    {
                        added_by_user = false,
                        author = "NPWebService",
                        customer_note = true,
                        date_created = DateTime.Now,
                        note = "فاکتور در وضعیت انتقال به هاست وب سرویس آلفا...\r\n" +
                            "https://webservice.example\r\n" +
                            $"Time:{DateTime.Now:O}"
                    });
                    _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                    {
                        added_by_user = false,
                        author = "NPWebService",
                        customer_note = false,
                        date_created = DateTime.Now,
                        note = $"OrderId:{id}\r\n" +
                            $"sb:{sb}\r\n" +
                            caller + "\r\n" +
                            $"TokenCanceled:{token.IsCancellationRequested}\r\n" +
                            $"Time:{DateTime.Now:O}"
                    });
                    sb.AppendLine($"#DepId_{instance.connection.DepId}");
                    sb.AppendLine($"#Id_{id}");
                    transferStepId = 2;
                    /*
                     * اگر سرور خاموش باشد، ذخیره سازی سفارش مسئله دارد.
                     * اگر اتصالمان برقرر نباشد ذخیره سازی سفارش مسئله دارد.
                     */
                    if (connection is null || connection.IsDisposed)
                    {

                        sb.AppendLine("connection is null or disposed");
                        _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                        {
                            added_by_user = false,
                            author = "NPWebService",
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = "❌ارتباط بین سایت و سرور آلفا قطع شد. عدم انتقال فاکتور.\r\n" +
                                $"Time:{DateTime.Now:O}"
                        });
                        return returnedArray.AddErrorTokenIsCancelled();
                    }

                    // A second WooInstance is built over the same connection with the global Dal.
                    // It is used to fetch the order and for the mappings in the main path. The
                    // passed instance still receives the notes, the shop order update and the
                    // mapping saved in finally.
                    var wooInstance = new WooInstance(connection, Server.Core.Connection.Dal.Initializer.Dal);

                    transferStepId = 3;
                    woofactorResult = await wooInstance.Instance().Order_GetAsync(wooInstance, id, token, null);

                    // A fetch error and a null value are two separate early returns, each with its
                    // own error and note. Both leave returnedArray with an error, so finally adds
                    // a second, generic failure note.
                    if (woofactorResult.HasError)
                    {
                        sb.AppendLine($"فاکتور در هاست موجود نبود");
                        _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                        {
                            added_by_user = false,
                            author = "NPWebService",
                            customer_note = false,
                            date_created = DateTime.Now,
                            note = "❌فاکتور در هاست یافت نشد!\r\n" +
                                $"Time:{DateTime.Now:O}"
                        });
                        return returnedArray.AddError($"فاکتور در هاست موجود نبود");
                    }
                    else
                    {
                        if (woofactorResult.value is null)
                        {
                            sb.AppendLine($"داده ای از هاست دریافت نشده");
                            _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                            {
                                added_by_user = false,
                                author = "NPWebService",
                                customer_note = false,
                                date_created = DateTime.Now,
                                note = "❌داده های فاکتور از هاست دریافت نشد.\r\n" +
                                    $"Time:{DateTime.Now:O}",

                            });

                            return returnedArray.AddError($"داده ای از هاست دریافت نشده");
                        }
                        else
                        {
                            transferStepId = 4;
                            // Looks for an earlier import of this shop order id under the user's
                            // department. When there is no mapping, the load below runs with
                            // Guid.Empty.
                            var mapping = wooInstance.Dal.WooMapping.Get(WooEntityType.Factor, id, user.DepId);
                            order = await Server.Core.Connection.Dal.Initializer.Dal.Order.LoadDataAsync(user.DepId, mapping?.Guid ?? Guid.Empty);
                            transferStepId = 5;
                            // An order that was already imported returns with no error. finally
                            // then saves the factor mapping again, this time with the fetched
                            // order as metadata.
                            if (order is not null)
                            {
                                /*
                                  فاکتور از قبل در سیستم ثبت شده
                                 */
                                sb.AppendLine($"فاکتور از قبل در سیستم موجود بود.Guid:{mapping.Guid}");
                                _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                                {
                                    added_by_user = false,
                                    author = "NPWebService",
                                    customer_note = false,
                                    date_created = DateTime.Now,
                                    note = "فاکتور قبلا در سرور بتا سیستم ثبت شده است.!\r\n" +
                                    $"Guid:{mapping.Guid}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                                });
                                return returnedArray;
                            }
                            else
                            {
                                // This new Guid is the key for the waiter, the save packet, both
                                // factor mappings and the Guid written back to the shop order.
                                order = new WebOrder { Guid = Guid.NewGuid() };
                                transferStepId = 6;
                                // A missing customer_id becomes 0 here, so the mapping lookup then
                                // runs with id 0.
                                var customerMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.Customer,
                                    (int)(woofactorResult?.value?.customer_id).GetValueOrDefault(), wooInstance.DepId);
                                order.TafsilGuid = customerMapping?.Guid ?? Guid.Empty;
                                if (order.TafsilGuid == Guid.Empty)
                                {
                                    sb.AppendLine("طرف حساب فاکتور در هاست بتا سیستم وجود ندارد. درحال دریافت اطلاعات طرف حساب فاکتور از ووکامرس...");
                                    // When no customer mapping exists, the customer is imported
                                    // from the shop. The last argument is order.Id, which is read
                                    // from the WebOrder that was just created.
                                    var customerResult = await ImportCustomerFromWordPress("saveFactor", wooInstance,
                                        (int)woofactorResult.value.customer_id.Value, sb, token, true, order.Id);

                                    // Whatever this merge adds stays on returnedArray up to the
                                    // final return. The check just after it selects which log line
                                    // is written.
                                    returnedArray.AddReturnedValue(customerResult, ReturnedState.None);
                                    if (returnedArray.HasError)
                                        sb.AppendLine($"خطا در دریافت اطلاعات طرف حساب با شناسه({(int)woofactorResult.value.customer_id.Value})\r\n" +
                                            "❌Error:" + customerResult.ErrorMessage);
                                    else
                                        sb.AppendLine("طرف حساب از ووکارمرس دریافت شد.\r\n" +
                                            $"✅Guid:{customerResult.value}");

                                    // Throws only when the import returns an empty Guid for a
                                    // positive customer id. For customer_id 0 with an empty result
                                    // there is no throw, and TafsilGuid stays Guid.Empty.
                                    if (customerResult.value == Guid.Empty && woofactorResult.value.customer_id > 0)
                                        throw new Exception("❌❌❌❌❌❌❌❌❌❌\r\n\r\n" +
                                            $"TafsilGuid:{order.TafsilGuid}\r\n" +
                                            $"DepId:{wooInstance.DepId}\r\n" +
                                            "order:" + woofactorResult.ToStringJson());

                                    order.TafsilGuid = customerResult.value;
                                }

                                await CreateOrderAsync(sb, order, woofactorResult.value, wooInstance, token, ignoreSemaphore);

                                transferStepId = 7;
                                // A non-empty transaction_id is read as a paid order: it gets a
                                // reception and becomes a Factor. Any other order is saved as a
                                // PreFactor with no reception.
                                if (!string.IsNullOrEmpty(woofactorResult.value.transaction_id))
                                {
                                    sb.AppendLine("مبلغ فاکتور پرداخت شده است");
                                    await new WooPendingRequests().CreateReceptionAsync(woofactorResult.value, wooInstance, sb, order, 2);
                                    // The order's description is appended to the reception
                                    // description built by CreateReceptionAsync, and the
                                    // reception's Guid is then linked back to the order.
                                    order.Reception.Description = order.Reception.Description + "\r\n" + order.Description;
                                    order.ReceptionGuid = order.Reception?.Guid ?? Guid.Empty;
                                    transferStepId = 10;
                                    order.FactorType = Document.Factor;
                                    transferStepId = 11;
                                }
                                else
                                {
                                    sb.AppendLine($"فاقد برگه دریافت متصل");
                                    order.FactorType = Document.PreFactor;
                                }

                                transferStepId = 12;
                                var validationResult = order.CheckValidation();
                                transferStepId = 130;
                                // A validation failure returns before any packet is built or sent,
                                // so nothing reaches the accounting side. The note lists the
                                // validation errors.
                                if (validationResult.HasError)
                                {
                                    transferStepId = 14;
                                    transferStepId = 15;
                                    _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                                    {
                                        added_by_user = false,
                                        author = "NPWebService",
                                        customer_note = false,
                                        date_created = DateTime.Now,
                                        note = "❌خطای داده\r\n" +
                                            $"ValidationErrors:\r\n" +
                                            $"{validationResult.ErrorMessage}\r\n" +
                                            $"Time:{DateTime.Now:O}"
                                    });
                                    return returnedArray.AddError(validationResult.ErrorMessage);
                                }


                                transferStepId = 131;
                                var packet = WebOrder.GenerateSaveRequest(new List<WebOrder> { order });


                                transferStepId = 132;
                                // The waiter is keyed on order.Guid and created before the packet
                                // is sent, so a quick reply to this order can still be matched.
                                // The token and the 30000 argument bound how long it waits.
                                var waiter = new OrderWaiter(connection.Context, order.Guid, token, 30000);

                                transferStepId = 133;
                                // A null connection gives false here and does not throw; only a
                                // disposed one throws.
                                if (connection?.IsDisposed ?? false)
                                    throw new ObjectDisposedException(nameof(connection));

                                transferStepId = 134;
                                token.ThrowIfCancellationRequested();

                                transferStepId = 135;
                                // The send runs on a separate task that is not awaited. Its
                                // outcome is seen only through the waiter below, so a failed send
                                // shows up as a waiter error.
                                _ = Task.Run(async () =>
                                {
                                    await connection.SendPacketAsync(packet, cancellationToken: token);
                                });

                                transferStepId = 136;
                                sb.AppendLine($"فاکتور در سیستم سیگنال ار رسال شد");

                                var waiterResult = await waiter.WaitForSaveResponse("WoopendingRequest.SaveFactorAsync");
                                transferStepId = 137;
                                // A waiter error is only logged at this point, and the flow
                                // carries on. Whether the method fails is decided later by
                                // SaveResultStatus.
                                if (waiterResult.HasError)
                                {
                                    Serilog.Log.Error(
                                        "بنده خدا رفته و یک فاکتور از ورد پرس دریافت کرده\r\n" +
                                        "این فاکتوره رو پردازش و به WebOrder\r\n" +
                                        "تبدیل کرده.\r\n" +
                                        "پکت اش رو فرستاده تا ذخیره کنه\r\n" +
                                        "ولیکن! تایم اوت میشه!\r\n" +
                                        "این هم فاکتور اش:\r\n" +
                                        $"order.Id:{order.Id}\r\n" +
                                        $"order.Guid:{order.Guid}\r\n" +
                                        $"{order}\r\n" +
                                        $"ErrorOfWaiter:" + waiterResult.ErrorMessage +
                                        $"\r\n" +
                                        $"❌❌TokenCancelled?:{token.IsCancellationRequested}\r\n" +
                                        $"❌❌:connection is Disposed:{instance?.connection?.IsDisposed.ToString() ?? "null!!"}");
                                }

                                transferStepId = 140;
                                // Department, user credentials, entity type and shop order id are
                                // serialized to JSON and encrypted. The result becomes the path
                                // segment of the tracking link in the note below.
                                var enc = new WooTransferParameterModel
                                {
                                    DepId = connection.DepId,
                                    Username = user.Name,
                                    Password = user.Pass,
                                    WooEntityType = WooEntityType.Factor,
                                    WooItemId = id
                                };

                                var enc_string = EncriptDecriptUrlData.Encrypt(enc.ToStringJson());
                                sb.AppendLine($"نتیجه ذخیره فاکتور:{waiterResult.value.Shortmessage}\r\n" +
                                    $".شناسه سرور:{waiterResult.value.HostRefrenced}");
                                _ = SaveOrderNoteAsync(nameof(CreateOrderAsync), sb, instance, id, new OrderNote
                                {
                                    added_by_user = false,
                                    author = "NPWebService",
                                    customer_note = false,
                                    date_created = DateTime.Now,
                                    note = $"✅آدرس پیگیری فاکتور در هاست بتا سیستم\r\n" +
                                    $".شناسه سرور:{waiterResult.value.HostRefrenced}" +
                                    $"\r\n" +
                                    $"نتیجه ذخیره فاکتور:{waiterResult.value.Shortmessage}\r\n" +
                                    $"http://orders.example/WooOrderDetail/index/{enc_string}\r\n" +
                                    $"Time:{DateTime.Now:O}"
                                });

                                transferStepId = 150;
                                // The factor mapping is saved before the save status is checked,
                                // and its result is discarded. The shop order id is therefore
                                // mapped to the new Guid even when the accounting save reports
                                // failure.
                                _ = await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping
                                {
                                    DepId = user.DepId,
                                    Guid = order.Guid,
                                    Id = (int)woofactorResult.value.id.Value,
                                    WooEntityType = WooEntityType.Factor,
                                });

                                transferStepId = 160;
                                // Writes the accounting Guid back to the shop order through the
                                // passed instance. A failed update is only logged and does not
                                // change the result.
                                var wooOrderUpdateResult = await instance.Instance().Order_Update(wooInstance,
                                id, order.Guid, woofactorResult.value, token, null);

                                transferStepId = 161;
                                if (wooOrderUpdateResult.HasError)
                                {
                                    Serilog.Log.Error("خطا در بروز کردن فاکتور وردپرس\r\n" +
                                        $"OrderId:{woofactorResult.value.id}\r\n" +
                                        $"DepId:{wooInstance.DepId}\r\n" +
                                        $"JsonOrder:{woofactorResult.value.ToStringJson()}");
                                }

                                transferStepId = 162;
                                // A null reply value and a false status both count as failure. The
                                // message includes transferStepId, the server message or a
                                // fallback text, and the whole waiter result as JSON.
                                if (waiterResult?.value?.SaveResultStatus != true)
                                {
                                    var returnResult = $"❌depId:{instance?.DepId ?? -1}\r\n" +
                                        $"خطایی در ذخیره فاکتور ورد پرس بوجود آمده\r\n" +
                                        $"Line:{transferStepId}\r\n" +
                                        $"{waiterResult?.value?.Message ?? "پاسخ سرور خالی است"}" +
                                        $".FactorWordpressId:{woofactorResult.value.id}" +
                                        $".FactorGuid:{order.Guid}" +
                                        $",Result:{waiterResult.ToStringJson()}";

                                    sb.AppendLine(returnResult);
                                    WebErrorLog.ErrorLogInstance.StartLog(returnResult);
                                    _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                                    {
                                        added_by_user = false,
                                        author = "NPWebService",
                                        customer_note = false,
                                        date_created = DateTime.Now,
                                        note = "❌خطا در ذخیره فاکتور در سرور بتا سیستم!\r\n" +
                                        waiterResult.ErrorMessage + "\r\n" +
                                        $"Time:{DateTime.Now:O}"
                                    });
                                    return returnedArray.AddError(returnResult);
                                }

                                // Success is reached only once the waiter reported
                                // SaveResultStatus true. This note is again flagged as a customer
                                // note.
                                sb.AppendLine($"💚Success!");
                                _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                                {
                                    added_by_user = false,
                                    author = "NPWebService",
                                    customer_note = true,
                                    date_created = DateTime.Now,
                                    note = "💚فاکتور با موفقیت به هاست بتا سیستم منتقل شد!\r\n" +
                                    $"Time:{DateTime.Now:O}"
                                });
                                return returnedArray;



                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from any step are logged with the last step marker and the user
                    // name. Merging the exception makes HasError true, so finally writes the
                    // failure note.
                    sb.AppendLine("❌Exception:\r\n" + $"Line:{transferStepId}\r\n" + ex.Message);
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex,
                        $"Line:{transferStepId}\r\n" +
                        "username:" + user?.Name + ",");

                    returnedArray.AddReturnedValue(ex);
                }
            }
            finally
            {
                /*
                 * اگه قبل از موفقیتمون از جایی دچار خطا شده بودیم که فاکتور رو تشخیص نداده بودیم
                 * الان باید فاکتور رو شناخته کنیم
                 */
                if (returnedArray.HasError is false)
                {
                    // Runs for a new import that succeeded and for an order that was already
                    // imported. The mapping stores the serialized shop order as MetaData, so a
                    // successful new import saves its factor mapping twice.
                    await instance.Dal.WooMapping.SaveAsync(new WebWooMapping
                    {
                        Guid = order.Guid,
                        DepId = instance.DepId,
                        Id = id,
                        WooEntityType = WooEntityType.Factor,
                        MetaData = woofactorResult.ToStringJson()
                    });

                }
                else
                {
                    // Written for every failed path, including the early returns that already
                    // added their own note. It lists all errors collected in returnedArray.
                    _ = SaveOrderNoteAsync(caller, sb, instance, id, new OrderNote
                    {
                        added_by_user = false,
                        author = "NPWebService",
                        customer_note = false,
                        date_created = DateTime.Now,
                        note = $"❌خطا در انتقال فاکتور به هاست بتا سیستم.\r\n" +
                        $"{returnedArray.ErrorMessage} \r\n" +
                                $"Time:{DateTime.Now:O}"
                    });
                }
            }

            return returnedArray;
        }
    }
}
