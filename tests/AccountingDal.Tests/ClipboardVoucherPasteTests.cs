using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.ClipBoard;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// The clipboard voucher paste (ClipBoard/ClipBoardDataParser): rows that the voucher window copies
    /// (its lines as JSON, as UcSanadNew does) become lines of the voucher they are pasted into.
    /// </summary>
    public class ClipboardVoucherPasteTests
    {
        [Fact]
        public async Task PastedRows_BecomeLinesOfTheTargetVoucher()
        {
            var ctx = await TestCache.CreateAsync(repo => { });

            var source = new SanadBusiness(ctx);
            var copied = new List<Sanad_DetBusiness>
            {
                new Sanad_DetBusiness(ctx, EnSystem.Accounting, source.Guid, Document.Sanad, 1) { Debit = 250000, RowDesc = "خرید لوازم اداری" },
                new Sanad_DetBusiness(ctx, EnSystem.Accounting, source.Guid, Document.Sanad, 2) { Credit = 250000, RowDesc = "پرداخت از صندوق" },
            };
            await source.AddRangeToListSanadAsync(copied, EnSystem.Accounting);
            RunOnSta(() => Clipboard.SetText(source.ListSanad_Det.ToStringJson()));

            // The voucher window starts a voucher with a blank line; the paste drops it.
            var target = new SanadBusiness(ctx);
            var blank = new Sanad_DetBusiness(ctx, EnSystem.Accounting, target.Guid, Document.Sanad, 1);
            await target.AddRangeToListSanadAsync(new List<Sanad_DetBusiness> { blank }, EnSystem.Accounting);
            await RunOnStaAsync(() => ClipBoardDataParser.ParseSanadDetailAsync(target));

            var lines = target.ListSanad_Det;
            Assert.Equal(2, lines.Count);
            Assert.DoesNotContain(lines, l => l.Guid == blank.Guid);
            Assert.All(lines, l => Assert.Equal(target.Guid, l.AsGuid));
            Assert.All(lines, l => Assert.Equal(ctx, l.ContextGuid));
            Assert.Empty(lines.Select(l => l.Guid).Intersect(copied.Select(c => c.Guid))); // fresh Guids
            Assert.Equal(new[] { 1, 2 }, lines.Select(l => l.Ordinal).ToArray());
            Assert.Equal(250000, lines[0].Debit);
            Assert.Equal("خرید لوازم اداری", lines[0].RowDesc);
            Assert.Equal(250000, lines[1].Credit);
            Assert.Equal("پرداخت از صندوق", lines[1].RowDesc);
            Assert.Equal(2, source.ListSanad_Det.Count); // the copied voucher keeps its own lines
        }

        private static void RunOnSta(Action action) => RunOnStaAsync(() => { action(); return Task.CompletedTask; }).GetAwaiter().GetResult();

        // The clipboard wants a single-threaded apartment, as the voucher window's UI thread is.
        private static Task RunOnStaAsync(Func<Task> action)
        {
            var done = new TaskCompletionSource<bool>();
            var thread = new Thread(() =>
            {
                try { action().GetAwaiter().GetResult(); done.SetResult(true); }
                catch (Exception ex) { done.SetException(ex); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return done.Task;
        }
    }
}
