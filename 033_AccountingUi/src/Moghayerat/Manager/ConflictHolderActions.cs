using AccountingDal.Fendador;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Hesab.ErrorForms;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {
        /// <summary>
        /// A single shared instance is created when the type is first used, and every button
        /// handler runs through it.
        /// </summary>
        private static ConflictHolderActions _instance = new ConflictHolderActions();
        public static ConflictHolderActions Instance => _instance;

        /// <summary>
        /// Opens an aggregated view that pairs the given error form with a success form. Both forms
        /// share the context of the error form.
        /// </summary>
        private void ShowErrorForm(Tuple<CacheBaseForm, short, ReturnedState> value)
        {
            try
            {
                // Order matters. The given error entry comes first, followed by a success entry
                // with code 2 and state Successful.
                List<Tuple<CacheBaseForm, short, ReturnedState>> value1 = new List<Tuple<CacheBaseForm, short, ReturnedState>>()
                {
                    value,
                    new Tuple<CacheBaseForm, short, ReturnedState>(new FrmSucess(value.Item1.ContextGuid), (short) 2 , ReturnedState.Successful),
                };

                // The aggregator takes the same ContextGuid as its child forms, so all three are
                // tied to one context.
                new frmParentAggregator(value.Item1.ContextGuid, value1).Show();
            }
            catch (Exception exception)
            {
                // Failures are only logged, never rethrown, so the caller cannot tell whether the
                // view opened.
                WebErrorLog.Instance.StartLog(exception, "", "ShowErrorForm", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Manager\\ConflictHolderActions.cs", 87);
            }
        }

        /// <summary>
        /// Marks the check as passed and tells the user there is nothing to review. Exceptions are
        /// logged and swallowed, so callers continue normally.
        /// </summary>
        private void HandleSuccessAction(ConflictHolder holder)
        {
            try
            {
                // The flag is set before the message is shown, so a failure while showing the
                // message still leaves the holder marked as passed.
                holder.IsSuccess = true;
                holder.Owner.ShowMessage(PacketParser.Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), @"پیغام سیستم");
            }
            catch (Exception ee)
            {
                WebErrorLog.Instance.StartLog(ee, "", "HandleSuccessAction", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Moghayerat\\Manager\\ConflictHolderActions.cs", 96);
            }
        }

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.WebServiceSync.cs
        public async Task btnKol_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.WebServiceSync.cs
        public async Task btnMoein_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Reviews.cs
        public async Task btnTafsil_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Reviews.cs
        public async Task btnTafsilGroup_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.WebServiceSync.cs
        public async Task btnProductGroup_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.WebServiceSync.cs
        public async Task btnProduct_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Reviews.cs
        public async Task btnSanadError_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.WebServiceSync.cs
        public async Task btnDocumentError_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        public async Task btn21_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        public async Task btn22_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        public async Task btn23_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks24To29.cs
        public async Task btn24_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks24To29.cs
        public async Task btn25_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks24To29.cs
        public async Task btn26_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks24To29.cs
        public async Task btn27_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks24To29.cs
        public async Task btn28_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn30_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks24To29.cs
        public async Task btn29_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn31_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn32_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn33_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn34_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn35_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks30To36.cs
        public async Task btn36_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks36To42.cs
        public async Task btn37_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks36To42.cs
        public async Task btn38_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks36To42.cs
        public async Task btn39_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks36To42.cs
        public async Task btn40_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks36To42.cs
        public async Task btn41_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks36To42.cs
        public async Task btn42_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks42To48.cs
        public async Task btn43_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks42To48.cs
        public async Task btn44_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks42To48.cs
        public async Task btn45_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        public async Task btn20_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        public async Task btn19_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        public async Task btn18_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks17To23.cs
        /// <summary>
        /// Loads the conflicting records for check 17. An empty result marks the holder as passed;
        /// otherwise the records are listed.
        /// </summary>
        public async Task btn17_OnClick(ConflictHolder holder)
        {
            Waiter waiter = new Waiter();
            // Only the count decides the outcome here. Zero records means the check passed, so an
            // empty list is never passed on for display.
            var data = await Api.API.Moghayerat17.searchListCount(holder.ContextKey);

            // The early return keeps ShowConflictObjects from receiving an empty set after the
            // holder has already been marked successful.
            if (data.Count == 0)
            {
                HandleSuccessAction(holder);
                return;
            }

            // TableUsed.Moghayerat17 must match the API used above, or the listed rows would be
            // read against the wrong table.
            ShowConflictObjects(holder.Owner, data, holder.IsNotVisible, TableUsed.Moghayerat17);
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.WebServiceSync.cs
        public async Task btnProductAttribute_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks42To48.cs
        public async Task btn46_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks42To48.cs
        public async Task btn47_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Reviews.cs
        public async Task btnSanadStatusReport_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks42To48.cs
        public async Task btn48_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks48To54.cs
        public async Task btn49_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks48To54.cs
        public async Task btn50_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks48To54.cs
        public async Task btn51_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks48To54.cs
        public async Task btn52_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks48To54.cs
        public async Task btn53_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks48To54.cs
        public async Task btn54_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks54To60.cs
        public async Task btn55_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks54To60.cs
        public async Task btn56_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks54To60.cs
        public async Task btn57_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks54To60.cs
        public async Task btn58_OnClick(ConflictHolder holder)
        {
        }
#endif

#if OTHER_VERSION // an empty handler of another version; the check's body is in ConflictHolderActions.Checks54To60.cs
        public async Task btn60_OnClick(ConflictHolder holder)
        {
        }
#endif
    }
}
