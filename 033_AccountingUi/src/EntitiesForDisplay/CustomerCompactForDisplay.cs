/*
 * Wraps a CusCompactBusiness customer record for display in bound UI lists, passing nearly every
 * property read and write straight through to the wrapped object. The constructor subscribes to
 * the business object's change event, and the handler re-raises a fixed set of notifications on
 * the UI thread. CastList builds a sortable binding list of wrappers. Dispose unsubscribes and
 * then disposes the wrapped object, so each wrapper owns the business object it was given.
 */
using EntityCache.Business;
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
using FormCustom;

namespace AccountingUi.EntitiesForDisplay
{
    public class CustomerCompactForDisplay : ICusCompact
    {
        #region Field

        /// <summary>
        /// Set once by Dispose and never cleared; it stops a second Dispose and stops change
        /// forwarding.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Events

        /// <summary>
        /// Raised only from the business object's change handler, on the UI thread, and only for
        /// SumAghsat, Account and AggregatedAccount.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property


        /// <summary>
        /// True after this wrapper's Dispose, or when the wrapped object reports itself disposed
        /// even though this wrapper was not; the null-conditional makes a missing business object
        /// count as not disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || CusComapct?.IsDisposed == true;

        #endregion

        #region Ctor

        /// <summary>
        /// cusComapct must not be null, because the subscription on the next line dereferences it;
        /// the subscription lasts until Dispose removes it.
        /// </summary>
        public CustomerCompactForDisplay(CusCompactBusiness cusComapct)
        {
            CusComapct = cusComapct;
            CusComapct.PropertyChanged += _cusComapct_PropertyChanged;
        }

        /// <summary>
        /// Any change on the business object, whatever its PropertyName, is answered with the same
        /// three notifications; changes to other properties such as Name or FullName are not
        /// forwarded to bound controls.
        /// </summary>
        private void _cusComapct_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Once this wrapper or its business object is disposed, changes are dropped; the
                // check runs before dispatch, not inside the queued action.
                if (IsDisposed)
                    return;

                // Bound controls must be updated on the UI thread, so the notifications are queued
                // there; the trailing arguments pass this handler's name and a source path to the
                // invoker.
                UiInvokerHolder.Instance.RunOnUiThread(() =>
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SumAghsat)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Account)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AggregatedAccount)));
                },
                    nameof(_cusComapct_PropertyChanged),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\EntitiesForDisplay\CustomerCompactForDisplay.cs");
            }
            catch (Exception ex)
            {

                // Anything thrown in the try block is logged and swallowed, so the business
                // object's event never receives an exception from this handler.
                Log.Error(ex, "");
            }
        }
        #endregion
        /// <summary>
        /// Recieved and Accept share the delivered icon. A value outside the listed members, such
        /// as an integer cast to the enum, is logged and yields null, and any exception also yields
        /// null, so the cell shows no image.
        /// </summary>
        public Bitmap ServerStatusIcon
        {
            get
            {
                try
                {
                    switch (ServerStatus)
                    {
                        case ServerStatusForClient.NoStatus:
                            return Properties.Resources.ServerStatus_None;
                        case ServerStatusForClient.Sent:
                            return Properties.Resources.ServerStatus_Sent;
                        case ServerStatusForClient.Recieved:
                            return Properties.Resources.ServerStatus_Delivered;
                        case ServerStatusForClient.SendError:
                            return Properties.Resources.ServerStatus_SendError;
                        case ServerStatusForClient.DeliveryFailed:
                            return Properties.Resources.ServerStatus_DeliveryFailed;
                        case ServerStatusForClient.Accept:
                            return Properties.Resources.ServerStatus_Delivered;
                        default:
                            WebErrorLog.Instance.StartLog($"ServerStatusIcon cannot get icon because status({ServerStatus}) is not defined!");
                            return null;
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
        /// The same Ring resource for every customer, whatever its state.
        /// </summary>
        public Bitmap CallIcon
        {
            get
            {
                return Properties.Resources.Ring;
            }
        }

        /// <summary>
        /// Assigned only by the constructor; Dispose disposes the object but leaves the reference
        /// in place.
        /// </summary>
        public CusCompactBusiness CusComapct { get; private set; }

        public DateTime Modified
        {
            get
            {
                return CusComapct.Modified;
            }

            set
            {
                CusComapct.Modified = value;
            }
        }

        public ServerStatusForClient ServerStatus
        {
            get
            {
                return CusComapct.ServerStatus;
            }

            set
            {
                CusComapct.ServerStatus = value;
            }
        }

        public bool IsChecked
        {
            get
            {
                return CusComapct.IsChecked;
            }
            set
            {
                CusComapct.IsChecked = value;
            }
        }

        public decimal Account
        {
            get
            {
                return CusComapct.Account;
            }

            set
            {
                CusComapct.Account = value;
            }
        }

        public decimal SumAghsat
        {
            get
            {
                return CusComapct.SumAghsat;
            }

            set
            {
                CusComapct.SumAghsat = value;
            }
        }

        /// <summary>
        /// Read-only here; bound controls learn of changes through the handler's AggregatedAccount
        /// notification.
        /// </summary>
        public decimal AggregatedAccount
        {
            get
            {
                return CusComapct.AggregatedAccount;
            }
        }

        public string Name
        {
            get
            {
                return CusComapct.Name;
            }

            set
            {
                CusComapct.Name = value;
            }
        }

        public string Family
        {
            get
            {
                return CusComapct.Family;
            }

            set
            {
                CusComapct.Family = value;
            }
        }

        public bool Status
        {
            get
            {
                return CusComapct.Status;
            }

            set
            {
                CusComapct.Status = value;
            }
        }

        public bool Special
        {
            get
            {
                return CusComapct.Special;
            }

            set
            {
                CusComapct.Special = value;
            }
        }

        public string PicFace
        {
            get
            {
                return CusComapct.PicFace;
            }

            set
            {
                CusComapct.PicFace = value;
            }
        }

        public string PicSign
        {
            get
            {
                return CusComapct.PicSign;
            }

            set
            {
                CusComapct.PicSign = value;
            }
        }

        public Guid GroupGuid
        {
            get
            {
                return CusComapct.GroupGuid;
            }

            set
            {
                CusComapct.GroupGuid = value;
            }
        }

        public string GroupName
        {
            get
            {
                return CusComapct.GroupName;
            }
        }

        public Guid TitleGuid
        {
            get
            {
                return CusComapct.TitleGuid;
            }
            set
            {
                CusComapct.TitleGuid = value;
            }
        }

        public bool IsBazaryab
        {
            get
            {
                return CusComapct.IsBazaryab;
            }
            set
            {
                CusComapct.IsBazaryab = value;
            }
        }

        public bool IsSupervisor
        {
            get
            {
                return CusComapct.IsSupervisor;
            }
            set
            {
                CusComapct.IsSupervisor = value;
            }
        }

        public bool IsEtebari
        {
            get
            {
                return CusComapct.IsEtebari;
            }
            set
            {
                CusComapct.IsEtebari = value;
            }
        }
        public string FullName
        {
            get
            {
                return CusComapct.FullName;
            }
        }

        public Guid Guid
        {
            get
            {
                return CusComapct.Guid;
            }

            set
            {
                CusComapct.Guid = value;
            }
        }

        public string ContextGuid
        {
            get
            {
                return CusComapct.ContextGuid;
            }
            set
            {
                CusComapct.ContextGuid = value;
            }
        }
        public Guid TafsilGroupGuid
        {
            get
            {
                return CusComapct.TafsilGroupGuid;
            }

            set
            {
                CusComapct.TafsilGroupGuid = value;
            }
        }

        public long Code
        {
            get
            {
                return CusComapct.Code;
            }

            set
            {
                CusComapct.Code = value;
            }
        }

        /// <summary>
        /// Wraps each business object in order, and a null or empty input gives an empty list. The
        /// token is checked before each item and cancellation reaches the caller. Any other
        /// exception is logged and the items wrapped so far are returned: three inputs with a null
        /// second element yield a list of one, because the constructor throws on null.
        /// </summary>
        public static SortableBindingList<CustomerCompactForDisplay> CastList(IEnumerable<CusCompactBusiness> lst, CancellationToken token)
        {
            SortableBindingList<CustomerCompactForDisplay> result = new SortableBindingList<CustomerCompactForDisplay>();
            try
            {
                if (lst != null && lst.Any())
                    foreach (var item in lst)
                    {
                        token.ThrowIfCancellationRequested();
                        result.Add(new CustomerCompactForDisplay(item));
                    }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
            return result;

        }

        /// <summary>
        /// The flag is set first, so a repeated call returns at once. The handler is detached
        /// before the business object is disposed, and the caller must not use that object through
        /// this wrapper afterwards.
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
                    CusComapct.PropertyChanged -= _cusComapct_PropertyChanged;
                    CusComapct.Dispose();
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

    }
}
