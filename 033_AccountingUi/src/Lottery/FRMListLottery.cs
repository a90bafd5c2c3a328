/*
 * Lists lottery records of the QoreKeshiShode status between two dates, narrowed by the text in
 * the search box, in a grid with four bound columns. The base window calls ReadAsync for the rows.
 * Delete, from the button or the Delete key, removes the selected record after a confirmation and
 * then reloads.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Lottery
{
    /// <summary>
    /// The lottery winners (برندگان قرعه کشی) of a status between two dates: date, time, status and description.
    /// The search box narrows the list (LotteryBusiness.GetAllAsync); Delete removes the selected winner.
    /// </summary>
    public class FRMListLottery : LotteryListWindowBase
    {
        private readonly TextBox TXTSearch;

        /// <summary>
        /// The search box is made here and passed through the private constructor, so the base
        /// window and TXTSearch hold the same instance.
        /// </summary>
        public FRMListLottery(string contextGuid, IMenuAccess access) : this(contextGuid, access, new TextBox { Width = 160 })
        {
        }

        private FRMListLottery(string contextGuid, IMenuAccess access, TextBox search)
            : base(contextGuid, "برندگان قرعه کشی", access, LotteryStatus.QoreKeshiShode, false, search)
        {
            TXTSearch = search;
            DGrid.AddBoundColumn(nameof(LotteryBusiness.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(LotteryBusiness.Time), "ساعت");
            DGrid.AddBoundColumn(nameof(LotteryBusiness.StatusName), "وضعیت");
            DGrid.AddBoundColumn(nameof(LotteryBusiness.Description), "توضیحات");
            AddButton("حذف (Del)", DeleteAsync);
            // The Delete key acts only while the grid has focus, so it is not taken from the
            // search box or other fields.
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.Delete && DGrid.Focused) await DeleteAsync(); };
        }

        /// <summary>
        /// The upper date bound is the day after DTPTo, so the whole last day is covered: from the
        /// 3rd to the 5th passes 3rd 00:00 and 6th 00:00. A null result becomes an empty list for
        /// the grid.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => await LotteryBusiness.GetAllAsync(ContextGuid, TXTSearch.Text, default,
                   (LotteryStatus)CMBStatus.SelectedItem, DTPFrom.Value.Date, DTPTo.Value.Date.AddDays(1), Guid.Empty)
               ?? new System.Collections.Generic.List<LotteryBusiness>();

        private async Task DeleteAsync()
        {
            try
            {
                // Nothing happens when no row is current or its item is not a LotteryBusiness.
                if (!(DGrid.CurrentRow?.DataBoundItem is LotteryBusiness item)) return;
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از حذف اطمینان دارید؟"), Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                var res = await item.RemoveAsync();
                // On a failed removal the error is shown and the list is not reloaded.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text);
                    return;
                }
                // The list is reloaded only after a successful removal, so the grid drops the
                // deleted row.
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
