/*
 * Turns one WooCommerce order into internal web-order records and hands it to the hub.
 * AddNewPendingOrder loads the user and the remote order, and stops early if either is missing or
 * the order is cancelled. It then builds a web order and its collection, attaches refunds and
 * saves the request as an event, each step under a shared lock. Small cash orders are saved
 * directly and return early; other orders have their dependent orders linked and are passed to
 * OrderWaiter.ProceedToHub. Exceptions are sent to the monitor and returned as IsDone false
 * instead of being thrown.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
  public partial class WooPendingRequests
  {
    /// <summary>
    /// The id is used both to find the user and to build the order guid through GiveMeOuredOrderId.
    /// A null sb is allowed, and ignoreSemaphore is passed on to the transfer parameters and to the
    /// dependent-order saves.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> AddNewPendingOrder(string caller, WooInstance instance, int id, StringBuilder sb,
      CancellationToken token, bool ignoreSemaphore)
    {
      // Declared outside the try so the finally block can stop the trace operation if the hub call
      // throws after it has started.
      JaegerMonitor jaegerMonitor = null;
      try
      {
        var user = await PrivonexWebData.UserList.GetOrFetchUserById(token, id, false,
                     false, WebUserField.None).ConfigureAwait(false);

        if (user == null)
        {
          PrivonexWebData.MonitorInstance.SendText("WooServer",@"WebUser not found at // WooPendingRequests // AddNewPendingOrder // " + id, true, 1, false);
          return new ReturnedSaveFuncInfo()
          {
            IsDone = false,
            Message = "Usuario no encontrado",
            Token = Guid.Empty
          };
        }

        var wooOrd = await WooHttpClient.GetWooOrder(token, user, user.WebUserUnique,
          instance, string.Empty, caller).ConfigureAwait(false);
        if (wooOrd == null)
        {
          PrivonexWebData.MonitorInstance.SendText("WooServer",@"WooCommerce order not found at // WooPendingRequests // AddNewPendingOrder // " + id, true,1, false);
          return new ReturnedSaveFuncInfo()
          {
            IsDone = false,
            Message = "Orden Woo Commerce no encontrada",
            Token = Guid.Empty
          };
        }
        

        // Only the exact lowercase status "cancelled" is rejected; every other status goes on.
        if (wooOrd.Value.OrderStatus == "cancelled")
        {
          PrivonexWebData.MonitorInstance.SendText("WooServer",@"WooCommerce order cancelled at // WooPendingRequests // AddNewPendingOrder // " + id, true,1, false);
          return new ReturnedSaveFuncInfo()
          {
            IsDone = false,
            Message = "Orden Woo Commerce está cancelada",
            Token = Guid.Empty
          };
        }


        var orderGuid = GuidEncoder.Encode(WooHttpClient.GiveMeOuredOrderId(id));
        // A null builder is replaced here so that PopulateWebOrder and PopulateClases write to the
        // same instance.
        sb = sb == null ? new StringBuilder() : sb;

        var webOrder = WooJsonParser.PopulateWebOrder(sb, wooOrd.Value, orderGuid, token)
          .StartWebOrderCollectionAndAddOrder(user.WebUserUnique, out var webOrderCollection);

        var mergeReq = false;
        // Find returns null when no custom field matches, so the null-conditional checks below
        // cover orders without these fields.
        var employee = wooOrd.Value.CustomFields.Find(x =>
          x.Key == PrivonexWebData.MutableParameters.EmployeeCustomField);
        // A merge is requested only when both the key and the value equal the configured merge
        // settings.
        var merge = wooOrd.Value.CustomFields.Find(x =>
          x.Key == PrivonexWebData.MutableParameters.MergeCustomField
          && x.Value == PrivonexWebData.MutableParameters.MergeCustomValue);

        if (merge?.Key != null)
          mergeReq = true;

        
        // FullyPaidWithTerminal is true if any meta key contains the paymill transaction text.
        // IsPickup is true if the first delivery address line contains "Mostrador". A ParentId of
        // 0 means no parent and maps to null.
        var wooTransferParameterModel = new WooTransferParameterModel
        {
          Caller = caller,
          Customer = user,
          FullyPaidWithTerminal = (wooOrd.Value.Meta.Find(i => i.Key.Contains("_paymill_transaction[transaction--id]"))) != null,
          IsPickup = webOrder.WebOrderDeliveryAddress1.Contains("Mostrador"),
          MergeRequested = mergeReq,
          Parent = (wooOrd.Value.ParentId == 0) ? null : wooOrd.Value.ParentId.ToString(),
          IgnoreSemaphore = ignoreSemaphore,
          Instance = instance,
          EmployeeUpdated = employee?.Value.ToString()
        };

        var classCollection = new PopulateClases(
          webOrder,
          webOrderCollection,
          wooTransferParameterModel,
          sb,
          token);

        string xtraLog;
        // Matching refunds to the order and loading them happen together under LockRefund. xtraLog
        // gets a value here and is reused for the save below.
        lock (WooRequestHelpers.LockRefund)
        {
          var refundOrder = WooJsonParser.AssociateFullRefundOrder(classCollection.WebOrder, wooOrd.Value.Refunds);
          webOrder.LoadRefundedOrder(out xtraLog, refundOrder);
        }

        if (!string.IsNullOrEmpty(xtraLog))
          PrivonexWebData.MonitorInstance.SendText("WooServer",xtraLog, true,1, false);

        lock (WooRequestHelpers.LockWooRequest)
        {
          PrivonexWebData.SaveRequest.SaveWebRequestAsEvent(token, user, classCollection,
            out xtraLog);
        }

        if (!string.IsNullOrEmpty(xtraLog))
          PrivonexWebData.MonitorInstance.SendText("WooServer",xtraLog, true,1, false);

        //Cash
        if (classCollection.WebOrder.WebOrderPay.Count == 1
            && classCollection.WebOrder.WebOrderPay[0].WebOrderPayMethod == (int) PrivonexWebData.MutableParameters.CashPayment)
        {
          // Cash rule: the order has exactly one payment and it uses the cash method. For example,
          // with a limit of 100, an 80 payment is saved through WooTransferToHubLog and returned,
          // skipping dependent orders and the hub. A 120 payment is only logged with its total and
          // continues.
          if (classCollection.WebOrder.WebOrderPay[0].WebOrderPayAmount <= PrivonexWebData.MutableParameters.CashMrktLimit)
          {
            var wooLog = new WooTransferToHubLog();
            var saveRes = await wooLog.SaveOrder(user, token, classCollection.WebOrderCollection,
              JaegerInternalLog.Create("WooPendingRequest", "AddNewPendingOrder saveOrder0", token));
            return saveRes;
          }

          PrivonexWebData.MonitorInstance.SendText("WooServer",
            $@"WebOrder cash with total amounts {classCollection.WebOrder.WebOrderTotalAmounts + classCollection.WebOrder.WebOrderRound} {classCollection.WebOrder.WebOrderUnique}", true,1, false);
        }

        //Setting dependent webOrdes. If no parents, this will be parent
        classCollection.SetTransferParameters(wooTransferParameterModel);
        var func5 = classCollection.GetWebUser(token, user.WebUserUnique);
        var webUser = await func5.ConfigureAwait(false);

        // All of the user's Woo orders are fetched again so dependent orders can be saved and
        // parents reassigned from the remote result.
        var (webOrders, wooResult) = await WooHttpClient.GetWooOrders(token, webUser,
            webUser.WebUserUnique, instance, "PendingAddOrder", caller).ConfigureAwait(false);
        classCollection.SaveAllDependantOrders(webOrders, ignoreSemaphore);

        // A failure while changing parents is only logged; the order still goes to the hub.
        try
        {
          classCollection.ChangeParents(wooResult);
        }
        catch (Exception exception)
        {
          PrivonexWebData.MonitorInstance.SendText("WooServer",@"Error in // WooPendingRequests // AddNewPendingOrder"
            + $@"//{exception.Message}//{exception.StackTrace}", true,1, false);
        }

        jaegerMonitor = JaegerMonitor.Instance.StartOperation("OrderWaiter.ProceedToHub");
        var transferResult = await OrderWaiter.ProceedToHub(classCollection.WebOrder.WebOrderUnique, true).ConfigureAwait(false);
        jaegerMonitor.StopOperation();

        PrivonexWebData.MonitorInstance.SendText(
          "WooServer",
          $@"OrderWaiter send to Hub with ignoreSemaphore{ignoreSemaphore} and result {transferResult.IsDone} {transferResult.Message} {classCollection.WebOrder.WebOrderUnique}", 
                     true,1, false);

        // Token is not set on this path, and the message is empty on success.
        return new ReturnedSaveFuncInfo()
        {
          IsDone = transferResult.IsDone,
          Message = transferResult.IsDone ? "" : "Error con Hub"
        };
      }
      catch (Exception e)
      {
        // Any exception from the steps above ends here; the finally block still stops a started
        // trace.
        PrivonexWebData.MonitorInstance.SendText("WooServer",
          $@"Error en WooPendingRequests // AddNewPendingOrder //{e.Message}", true,1, false);
        return new ReturnedSaveFuncInfo()
        {
          IsDone = false,
          Message = $@"No se pudo procesar en Hub {e.Message}",
          Token = Guid.Empty
        };
      }
      finally
      {
        jaegerMonitor?.StopOperation();
      }
    }
  }
}
