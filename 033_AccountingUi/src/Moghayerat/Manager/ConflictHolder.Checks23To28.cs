using AccountingDal.Fendador;
using clsMoghayerat23 = AccountingDal.Fendador.clsMoghayerat23;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat23;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Loads the category 23 records for ContextGuid and opens their review form. The handlers
        /// below follow the same steps, except btn26 and btn37.
        /// </summary>
        private async Task btn23_OnClick()
        {
            // Disposed in finally, before any message or form appears, so the busy indicator never
            // stays up over them, even when the load throws.
            Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat23> _23 = new();
            try
            {
                // Exceptions are logged, and the check then ends with neither the message nor
                // the form.
                _23 = await clsMoghayerat23.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                return;
            }
            finally
            {
                _?.Dispose();
            }
            // True for both a null and an empty result.
            if (_23?.Any() != true)
            {
                AggregatorExtention.ShowMessage((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new
                (
                    new frmMoghayerat23(ContextGuid, _23, Access),
                    1,
                    ReturnedState.CreateForm
                ));
        }
        private async Task btn24_OnClick()
        {
            Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat24> _24 = new();
            try
            {
                _24 = await clsMoghayerat24.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                return;
            }
            finally
            {
                _?.Dispose();
            }
            if (_24?.Any() != true)
            {
                AggregatorExtention.ShowMessage((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new
                (
                    new frmMoghayerat24(ContextGuid, _24,Access),
                    1,
                    ReturnedState.CreateForm
                ));

        }

        private async Task btn25_OnClick()
        {
            Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat25> _25 = new();
            try
            {
                _25 = await clsMoghayerat25.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                return;
            }
            finally
            {
                _?.Dispose();
            }
            if (_25?.Any() != true)
            {
                AggregatorExtention.ShowMessage((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new
                (
                    new frmMoghayerat25(ContextGuid, _25),
                    1,
                    ReturnedState.CreateForm
                ));
        }

        private async Task btn26_OnClick()
        {
            Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            // Unlike the list handlers, this starts as a fresh instance rather than empty.
            clsMoghayerat26 _26 = new();
            try
            {
                _26 = await clsMoghayerat26.GetAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                return;
            }
            finally
            {
                _?.Dispose();
            }
            // Only a null returned by GetAsync reaches this branch.
            if (_26 == null)
            {
                AggregatorExtention.ShowMessage((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new
                (
                    new frmMoghayerat26(ContextGuid,_26),
                    1,
                    ReturnedState.CreateForm
                ));
        }

        private async Task btn27_OnClick()
        {
            Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat27> _27 = new();
            try
            {
                _27 = await clsMoghayerat27.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                return;
            }
            finally
            {
                _?.Dispose();
            }
            if (_27?.Any() != true)
            {
                AggregatorExtention.ShowMessage((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new
                (
                    new frmMoghayerat27(ContextGuid, _27),
                    1,
                    ReturnedState.Default
                ));
        }

        private async Task btn28_OnClick()
        {
            Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            List<clsMoghayerat28> _28 = new();
            try
            {
                _28 = await clsMoghayerat28.GetAllAsync(ContextGuid);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                return;
            }
            finally
            {
                _?.Dispose();
            }
            if (_28?.Any() != true)
            {
                AggregatorExtention.ShowMessage((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم");
                return;
            }
            ShowErrorForm(new
            (
                new frmMoghayerat28(ContextGuid,_28,Access),
                1,
                ReturnedState.CreateForm
            ));
        }

#if OTHER_VERSION // another version of check 37's handler (a cheque repository and window frmMoghayerat37_io that no part holds); the one built is ConflictHolder.cs's
        private async Task btn37_OnClick()
        {
            // With await using, the waiter stays up until the method returns, so it also covers
            // the message box and the ShowErrorForm call.
            await using Waiter _ = new(GetTranslate("درحال پردازش ..."), Owner);
            // There is no catch here, so a load failure propagates to the caller instead of being
            // logged. A null result becomes an empty list, so the Any() check below never sees
            // null.
            var typelessMoghayerat = await AccountingDal.Repository.MoghayeratChequeAvalDore.GetAllAssync(ContextGuid) 
                                     ?? new List<MoghayeratChequeAvalDoreModel>();
            if (!typelessMoghayerat.Any())
            {
                MessageBox.Show((CacheBaseForm)Owner, GetTranslate("داده ای جهت بازنگری وجود ندارد"), GetTranslate("پیغام سیستم"));
                return;
            }
            ShowErrorForm(new
                (
                    new AccountingUi.Moghayerat.Moghayerat37.frmMoghayerat37_io(ContextGuid, typelessMoghayerat),
                    100,
                    ReturnedState.CreateForm
                ));
        }
#endif
    }
}
