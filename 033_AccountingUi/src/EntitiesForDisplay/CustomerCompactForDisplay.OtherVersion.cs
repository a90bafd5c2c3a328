/*
 * Wraps a CusCompactBusiness object so the UI can bind to it. Every model property reads and
 * writes straight through to that object, and a few display-only properties add a status icon and
 * a call icon. The constructor subscribes to the business object's PropertyChanged and re-raises
 * notices for the balance fields on the UI thread, so both sides watch the same shared object.
 * CastList builds a sortable binding list of wrappers from business objects. Dispose detaches the
 * handler and disposes the wrapped object, so each wrapper owns the business object it was given.
 */
using AccountingUi.Properties;
using EntityCache.Business;
using FormCustom;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace AccountingUi.EntitiesForDisplay
{
    public class CustomerCompactForDisplay : ICusCompact, INpDisposable
    {
        #region Ctor
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only Dispose sets this flag. IsDisposed also asks the wrapped object, so this flag alone
        /// does not tell whether the wrapper is still usable.
        /// </summary>
        private bool _isDisposed = false;


        /// <summary>
        /// True when this wrapper was disposed or when the wrapped business object reports itself
        /// disposed. With no wrapped object it falls back to false.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                if (_isDisposed)
                    return true;
                else
                    return CusComapct?.IsDisposed ?? false;
            }
        }
        /// <summary>
        /// The argument must not be null, because the subscription on the next line dereferences it
        /// and would throw NullReferenceException. The handler stays attached until Dispose.
        /// </summary>
        public CustomerCompactForDisplay(CusCompactBusiness cusComapct)
        {
            CusComapct = cusComapct;
            CusComapct.PropertyChanged += _cusComapct_PropertyChanged;
        }
        /// <summary>
        /// Ignores which property changed on the business object and always raises notices for
        /// SumAghsat, Account and AggregatedAccount, so bindings on those three refresh after any
        /// change. This wrapper sends no notice for other properties such as Name.
        /// </summary>
        private void _cusComapct_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Drops notices once the wrapper or the wrapped object is disposed, so a late
                // event from the business object reaches no torn-down binding.
                if (IsDisposed)
                    return;


                // Raised through the UI invoker so bound controls are updated on their own thread,
                // even when the business object changes on a worker thread.
                UiInvokerHolder.Instance.RunOnUiThread(() =>
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SumAghsat)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Account)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AggregatedAccount)));
                }, "_cusComapct_PropertyChanged", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\EntitiesForDisplay\\CustomerCompactForDisplay.cs");
            }
            catch (Exception ex)
            {
                // Any failure while dispatching is logged and swallowed, so the event source never
                // sees the exception.
                Log.Error(ex, "");
            }
        }
        #endregion




        #region Properties
        /// <summary>
        /// Maps ServerStatus to a bitmap from the resources. Callers must cope with null, which
        /// comes back when the lookup throws or when the status is outside the listed cases (after
        /// a line is written to the web error log).
        /// </summary>
        public Bitmap ServerStatusIcon
        {
            get
            {
                try
                {
                    switch (ServerStatus)
                    {
                        case ServerStatusForClient.None:
                            return Resources.ServerStatus_None;
                        case ServerStatusForClient.Sent:
                            return Resources.ServerStatus_Sent;
                        case ServerStatusForClient.Delivered:
                            return Resources.ServerStatus_Delivered;
                        case ServerStatusForClient.SentError:
                            return Resources.ServerStatus_SendError;
                        case ServerStatusForClient.DeliveryFailed:
                            return Resources.ServerStatus_DeliveryFailed;
                        case ServerStatusForClient.Undelivered:
                            return Resources.ServerStatus_Delivered;
                        // Reached for a numeric value that matches none of the listed enum
                        // members, for example a status cast from an unknown integer.
                        default:
                            {
                                WebErrorLog.Instance.StartLog($"ServerStatusIcon cannot get icon because status({ServerStatus}) is not defined!");
                                return null;
                            }
                    }


                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
        }
        /// <summary>
        /// Always the same ring bitmap, whatever the customer.
        /// </summary>
        public Bitmap CallIcon
        {
            get
            {
                return Resources.Ring;
            }
        }
        #endregion





        #region Model
        /// <summary>
        /// The wrapped business object. It is set once in the constructor, and every property below
        /// delegates to it.
        /// </summary>
        public CusCompactBusiness CusComapct { get; private set; }
        /// <summary>
        /// Setters in this region write straight into the business object and raise no
        /// PropertyChanged of their own. Any notice comes back only through the business object's
        /// event and the handler above.
        /// </summary>
        public DateTime Modified
        {
            get { return CusComapct.Modified; }
            set { CusComapct.Modified = value; }
        }
        public ServerStatusForClient ServerStatus
        {
            get { return CusComapct.ServerStatus; }
            set { CusComapct.ServerStatus = value; }
        }
        public bool IsChecked
        {
            get { return CusComapct.IsChecked; }
            set { CusComapct.IsChecked = value; }
        }
        public decimal Account
        {
            get { return CusComapct.Account; }
            set { CusComapct.Account = value; }
        }
        public decimal SumAghsat
        {
            get { return CusComapct.SumAghsat; }
            set { CusComapct.SumAghsat = value; }
        }
        /// <summary>
        /// Read-only here, and so are GroupName and FullName. The wrapper offers no setter, and the
        /// forwarded notice keeps a bound cell in step.
        /// </summary>
        public decimal AggregatedAccount
        {
            get { return CusComapct.AggregatedAccount; }
        }
        public String Name
        {
            get { return CusComapct.Name; }
            set { CusComapct.Name = value; }
        }
        public String Family
        {
            get { return CusComapct.Family; }
            set { CusComapct.Family = value; }
        }
        public bool Status
        {
            get { return CusComapct.Status; }
            set { CusComapct.Status = value; }
        }
        public bool Special
        {
            get { return CusComapct.Special; }
            set { CusComapct.Special = value; }
        }
        public String PicFace
        {
            get { return CusComapct.PicFace; }
            set { CusComapct.PicFace = value; }
        }
        public String PicSign
        {
            get { return CusComapct.PicSign; }
            set { CusComapct.PicSign = value; }
        }
        public Guid GroupGuid
        {
            get { return CusComapct.GroupGuid; }
            set { CusComapct.GroupGuid = value; }
        }
        public String GroupName
        {
            get { return CusComapct.GroupName; }
        }
        public Guid TitleGuid
        {
            get { return CusComapct.TitleGuid; }
            set { CusComapct.TitleGuid = value; }
        }
        public bool IsBazaryab
        {
            get { return CusComapct.IsBazaryab; }
            set { CusComapct.IsBazaryab = value; }
        }
        public bool IsSupervisor
        {
            get { return CusComapct.IsSupervisor; }
            set { CusComapct.IsSupervisor = value; }
        }
        public bool IsEtebari
        {
            get { return CusComapct.IsEtebari; }
            set { CusComapct.IsEtebari = value; }
        }
        public String FullName
        {
            get { return CusComapct.FullName; }
        }
        public Guid Guid
        {
            get { return CusComapct.Guid; }
            set { CusComapct.Guid = value; }
        }
        public string ContextGuid
        {
            get { return CusComapct.ContextGuid; }
            set { CusComapct.ContextGuid = value; }
        }
        public Guid TafsilGroupGuid
        {
            get { return CusComapct.TafsilGroupGuid; }
            set { CusComapct.TafsilGroupGuid = value; }
        }
        public long Code
        {
            get { return CusComapct.Code; }
            set { CusComapct.Code = value; }
        }
        #endregion


        /// <summary>
        /// Wraps each business object in a new display item and checks the token before each one;
        /// null or empty input gives an empty list. Cancellation is rethrown, while any other
        /// exception is logged and the items wrapped so far are returned. Each wrapper subscribes
        /// to its item's events, so the caller should dispose the wrappers when the list is
        /// dropped.
        /// </summary>
        public static SortableBindingList<CustomerCompactForDisplay> CastList(IEnumerable<CusCompactBusiness> lst, CancellationToken token)
        {
            SortableBindingList<CustomerCompactForDisplay> r = new SortableBindingList<CustomerCompactForDisplay>();
            try
            {
                if (lst != null && lst.Any())
                {
                    foreach (var item in lst)
                    {
                        token.ThrowIfCancellationRequested();
                        r.Add(new CustomerCompactForDisplay(item));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that the general catch below does not swallow cancellation as an
                // ordinary failure.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return r;
        }


        /// <summary>
        /// A second call returns at once. The flag is set before detaching, so IsDisposed is
        /// already true for any event that arrives in between. The wrapped object is disposed too,
        /// so it must not be shared with another live wrapper. CusComapct is not cleared, so the
        /// properties still delegate to the disposed object.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                if (CusComapct != null)
                {
                    // Detached first so that no further notices arrive through the handler and the
                    // business object keeps no reference back to this wrapper.
                    CusComapct.PropertyChanged -= _cusComapct_PropertyChanged;
                    CusComapct.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Errors during teardown are logged and swallowed, so Dispose never throws to its
                // caller.
                Log.Error(ex, "");
            }
        }
    }
}
