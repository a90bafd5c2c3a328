/*
 * Six click handlers, for checks 41 to 46, each load one list of conflict rows for ContextGuid
 * while a Waiter shows over Owner, then pass any rows found to a review form through
 * ShowErrorForm. Each handler runs the same order: create the waiter, await the loader, log a
 * thrown error through Serilog's Log.Error, then in finally dispose the waiter and choose between
 * the nothing-to-review message, the review form, or nothing at all. All of them read the shared
 * ContextGuid and Owner, and btn46_OnClick also reads Access. Every form goes into a tuple with
 * the short value 1 and ReturnedState.ErrorForm.
 */
using AccountingDal;
using AccountingDal.Accounting.Periods;
using AccountingUi.Accounting.Bootstrap;
using AccountingUi.Moghayerat.Moghayerat10;
using AccountingUi.Moghayerat.Moghayerat11;
using AccountingUi.Moghayerat.Moghayerat12;
using AccountingUi.Moghayerat.Moghayerat20;
using AccountingUi.Moghayerat.Moghayerat21;
using AccountingUi.Moghayerat.Moghayerat22;
using AccountingUi.Moghayerat.Moghayerat30;
using AccountingUi.Moghayerat.Moghayerat31;
using AccountingUi.Moghayerat.Moghayerat32;
using AccountingUi.Moghayerat.Moghayerat41;
using AccountingUi.Moghayerat.Moghayerat42;
using AccountingUi.Moghayerat.Moghayerat43;
using AccountingUi.Moghayerat.Moghayerat44;
using AccountingUi.Moghayerat.Moghayerat45;
using AccountingUi.Moghayerat.Moghayerat46;
using AccountingUi.Ui;
using EntityCache.Business;
using FormCustom.Common;
using FormCustom.Waiting;
using PacketParser.Entities;
using PacketParser.Records.Kardex;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI.FilterEditor.Objects;


namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        /// <summary>
        /// Loads clsMoghayerat41 items for ContextGuid behind a busy indicator. It opens
        /// frmMoghayerat41 when any are found and otherwise shows the nothing-to-review message.
        /// </summary>
        public async Task btn41_OnClick()
        {
            // The cast runs before the try, so the catch below does not cover it.
            var wc = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner);
            // Start with an empty list rather than null.
            var Ok = new System.Collections.Generic.List<clsMoghayerat41>();
            // The flag is what tells a thrown load apart from an empty one in finally. After an
            // exception, Ok still holds the initial empty list, so Ok?.Any() is false; without
            // this flag, a failed load would be reported to the user as having nothing to review.
            var failed = false;
            try
            {
                // The loader's result replaces the empty list, so a null return can reach finally,
                // which is why the check there uses Ok?.Any().
                Ok = await AccountingUi.Moghayerat.Moghayerat41.clsMoghayerat41.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the returned task completes
                // normally, with neither result shown.
                Log.Error(ex, "");
                // This is the only place the flag is set; finally reads it to skip both the
                // message and the form.
                failed = true;
            }
            finally
            {
                // Close the busy indicator before the message or review form opens, so it is never
                // left over the result.
                wc?.Dispose();
                // A null or empty result takes the message branch; a failed load takes neither.
                if (!failed && Ok?.Any() != true)
                    this.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                else if (!failed)
                    ShowErrorForm(Tuple.Create<Form, short, ReturnedState>(
                        new AccountingUi.Moghayerat.Moghayerat41.frmMoghayerat41(ContextGuid, Ok), 1,
                        ReturnedState.ErrorForm));
            }
        }

        /// <summary>
        /// Same flow as btn41_OnClick, for clsMoghayerat42 and frmMoghayerat42.
        /// </summary>
        public async Task btn42_OnClick()
        {
            // The waiter is created before the try, so if the Waiter constructor throws, the task
            // faults without reaching Log.Error or the finally block.
            var wc = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner);
            var Ok = new System.Collections.Generic.List<clsMoghayerat42>();
            var failed = false;
            try
            {
                Ok = await AccountingUi.Moghayerat.Moghayerat42.clsMoghayerat42.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                failed = true;
            }
            finally
            {
                wc?.Dispose();
                // Worked example: a load returning three rows leaves failed false and makes Any()
                // true, so the first test fails, the else-if passes and frmMoghayerat42 opens. A
                // load returning zero rows shows the message instead. A thrown load leaves failed
                // true, so both tests fail.
                if (!failed && Ok?.Any() != true)
                    this.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                else if (!failed)
                    ShowErrorForm(Tuple.Create<Form, short, ReturnedState>(
                        new AccountingUi.Moghayerat.Moghayerat42.frmMoghayerat42(ContextGuid, Ok), 1,
                        ReturnedState.ErrorForm));
            }
        }
        /// <summary>
        /// Same flow as btn41_OnClick, but the items are ProductCompactBusiness rows from
        /// GetAllAttributeConflictAsync, reviewed in frmMoghayerat43.
        /// </summary>
        public async Task btn43_OnClick()
        {
            var wc = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner);
            // Handlers 43 and 45 differ only in their loader and form; both hold
            // ProductCompactBusiness rows rather than a row class of their own.
            var Ok = new System.Collections.Generic.List<ProductCompactBusiness>();
            var failed = false;
            try
            {
                // This loads the attribute conflicts for the context.
                Ok = await ProductCompactBusiness.GetAllAttributeConflictAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                failed = true;
            }
            finally
            {
                wc?.Dispose();
                // The form is built with ContextGuid and the loaded rows, then handed to
                // ShowErrorForm together with the short 1 and ReturnedState.ErrorForm in one
                // Tuple.Create call.
                if (!failed && Ok?.Any() != true)
                    this.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                else if (!failed)
                    ShowErrorForm(Tuple.Create<Form, short, ReturnedState>(
                        new AccountingUi.Moghayerat.Moghayerat43.frmMoghayerat43(ContextGuid, Ok), 1,
                        ReturnedState.ErrorForm));
            }
        }
        /// <summary>
        /// Same flow as btn41_OnClick, for clsMoghayerat44 and frmMoghayerat44.
        /// </summary>
        public async Task btn44_OnClick()
        {
            var wc = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner);
            var Ok = new System.Collections.Generic.List<clsMoghayerat44>();
            var failed = false;
            try
            {
                Ok = await AccountingUi.Moghayerat.Moghayerat44.clsMoghayerat44.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                failed = true;
            }
            finally
            {
                // Disposing in finally rather than after the try means the waiter also closes when
                // the load throws, since finally runs on both paths.
                wc?.Dispose();
                if (!failed && Ok?.Any() != true)
                    this.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                else if (!failed)
                    ShowErrorForm(Tuple.Create<Form, short, ReturnedState>(
                        new AccountingUi.Moghayerat.Moghayerat44.frmMoghayerat44(ContextGuid, Ok), 1,
                        ReturnedState.ErrorForm));
            }
        }
        /// <summary>
        /// Same flow as btn43_OnClick, but the rows come from GetAllAttributeRelationConflictAsync
        /// and are reviewed in frmMoghayerat45.
        /// </summary>
        public async Task btn45_OnClick()
        {
            var wc = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner);
            var Ok = new System.Collections.Generic.List<ProductCompactBusiness>();
            var failed = false;
            try
            {
                // This loads attribute relation conflicts, unlike the attribute conflicts loaded
                // by btn43_OnClick.
                Ok = await ProductCompactBusiness.GetAllAttributeRelationConflictAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                failed = true;
            }
            finally
            {
                wc?.Dispose();
                // On the failure path the Waiter is disposed and the task completes, with nothing
                // shown to the user.
                if (!failed && Ok?.Any() != true)
                    this.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                else if (!failed)
                    ShowErrorForm(Tuple.Create<Form, short, ReturnedState>(
                        new AccountingUi.Moghayerat.Moghayerat45.frmMoghayerat45(ContextGuid, Ok), 1,
                        ReturnedState.ErrorForm));
            }
        }
        /// <summary>
        /// Same flow as btn41_OnClick, for clsMoghayerat46. Unlike the others, its review form also
        /// receives Access.
        /// </summary>
        public async Task btn46_OnClick()
        {
            var wc = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)this.Owner);
            var Ok = new System.Collections.Generic.List<clsMoghayerat46>();
            var failed = false;
            try
            {
                Ok = await AccountingUi.Moghayerat.Moghayerat46.clsMoghayerat46.GetAllAsync(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                failed = true;
            }
            finally
            {
                wc?.Dispose();
                // Access is read only here, after a successful load that found rows; the message
                // and failure paths never read it.
                if (!failed && Ok?.Any() != true)
                    this.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"),
                        "پیغام سیستم");
                else if (!failed)
                    ShowErrorForm(Tuple.Create<Form, short, ReturnedState>(
                        new AccountingUi.Moghayerat.Moghayerat46.frmMoghayerat46(ContextGuid, Ok, Access), 1,
                        ReturnedState.ErrorForm));
            }
        }
    }
}
