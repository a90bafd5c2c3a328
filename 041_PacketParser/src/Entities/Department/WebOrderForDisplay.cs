/*
 * Extends a WebOrder with data for display: source and date text, the customer's name and a list
 * of detail lines. The constructor stores the order guid and the department credentials. If
 * credentials and a TafsilGuid are present, FillDisplayProperty then builds lstOrderDetails from
 * ListKala and synchronously loads the customer through CustomerClient. WeborderToDisplaYAdpter
 * asks HesabDariClient for this order by guid and source. Failures are logged rather than thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.Department
{
    public class WebOrderForDisplay : WebOrder
    {
        public WebCus OrderCus { get; set; }
        private string DepUserNmae { get; set; } = "";
        private string DepPass { get; set; } = "";
        /// <summary>
        /// Filled by GetDetailOrder, one entry per ListKala item, in the same order.
        /// </summary>
        public List<WebOrderDetailForDisplay> lstOrderDetails = new List<WebOrderDetailForDisplay>();
        public short DepID { get; set; }
        public WebOrderForDisplay(
            Guid _OrderGuid
            , string depUsername
            , string depPassword)
        {
            this.Guid = _OrderGuid;
            this.DepUserNmae = depUsername;
            this.DepPass = depPassword;
        }

        public string SourceFa
        {
            get
            {
                return Utilities.GetDisplay(this.Source);
            }
        }
        public string DeliveryDateSh
        {
            get
            {
                return Calendar.MiladiToCalture(this.DeliveryDate);
            }
        }

        public string DateInsertSh
        {
            get
            {
                return Calendar.MiladiToCalture(this.DateSabt);
            }
        }
        public string CustomerName
        {
            get
            {
                // Empty when no customer has been loaded.
                return OrderCus?.FullName ?? "";
            }
        }

        public void FillDisplayProperty(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<WebOrderForDisplay> ret =
                new ReturnedSaveFuncInfoWithValue<WebOrderForDisplay>();
            try
            {
                // Without credentials or a customer TafsilGuid, nothing is fetched and the display
                // data stays as it is.
                if (string.IsNullOrEmpty(this.DepUserNmae)
                    || string.IsNullOrEmpty(this.DepPass))
                    return;

                if (this.TafsilGuid == Guid.Empty)
                    return;

                // Cancellation is checked only between steps; a step that is already running is
                // not interrupted.
                if (token.IsCancellationRequested)
                    return;

                GetDetailOrder();
                if (token.IsCancellationRequested)
                    return;

                GetCustomer();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// Fetches this order by Guid and Source with the stored credentials; errors come back on
        /// the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebOrderForDisplay>> WeborderToDisplaYAdpter(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<WebOrderForDisplay> ret =
                new ReturnedSaveFuncInfoWithValue<WebOrderForDisplay>();
            try
            {
                var retApi =
                    await
                    HesabDariClient.GetOrderAsync<WebOrderForDisplay>(
                        this.DepUserNmae
                        , this.DepPass
                        , this.Source
                        , this.Guid
                        , token);
                if (ret.AddReturnedValue(retApi).HasError)
                    return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        private void GetCustomer()
        {
            try
            {
                // AsyncContext.Run blocks the calling thread until the async customer lookup
                // finishes, which lets this synchronous method use its result.
                var retApi = Nito.AsyncEx.AsyncContext.Run(() => CustomerClient.GetCustomerAsync(this.TafsilGuid, this.DepUserNmae, this.Source, this.DepPass));
                // On an error result OrderCus is reset to null, so CustomerName returns an empty
                // string.
                if (!retApi.HasError)
                {
                    OrderCus = retApi?.value?.Data;
                }
                else
                    OrderCus = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void GetDetailOrder()
        {
            try
            {
                // Gives each detail its position, starting at 0; i++ passes the current value and
                // then increments it.
                short i = 0;
                // If enumeration throws partway, the lines added so far stay in lstOrderDetails
                // and the exception is logged.
                foreach (var item in this.ListKala)
                {
                    lstOrderDetails.Add(new WebOrderDetailForDisplay(item, this.DepUserNmae, this.DepPass, Source, i++));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
