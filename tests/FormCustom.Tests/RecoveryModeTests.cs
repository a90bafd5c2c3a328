/*
 * Loads the cache for a new context whose repository has no database, then runs
 * RecoveryModeManager.GetRecoveryModeAsync with two labels on a shown CacheBaseForm and waits for
 * both to be hidden. Both labels start visible, so only the manager can have hidden them.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Core;
using FormCustom.BackUp;
using FormCustom.Cache;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>RecoveryModeManager (029): the main window's warning about the database's recovery model.</summary>
    public class RecoveryModeTests
    {
        [Fact]
        public void RecoveryMode_UnreadableDatabase_HidesTheWarningLabels()
        {
            // A context with no database: its recovery model cannot be read (None).
            var contextGuid = Guid.NewGuid().ToString();
            // Run to completion first so the context guid is known before CacheBaseForm and the
            // manager use it.
            ClsCache.GetCacheAsync(new StringBuilder(), "", 0, ENSource.Test, null,
                new AggregateSqlRepository(WebContextHolder.GetWebContextHolder(contextGuid)), null, null, null).GetAwaiter().GetResult();
            using var owner = new CacheBaseForm(contextGuid);
            var lblMode = new Label();
            var lblMode2 = new Label();
            owner.Controls.Add(lblMode);
            owner.Controls.Add(lblMode2);
            owner.Show();
            Assert.True(lblMode.Visible && lblMode2.Visible);

            RecoveryModeManager.GetRecoveryModeAsync(contextGuid, owner, lblMode, lblMode2, CancellationToken.None).GetAwaiter().GetResult();
            var watch = Stopwatch.StartNew();
            // The labels may be hidden by work posted to this UI thread, so the loop pumps
            // messages and sleeps, giving up after 5 seconds.
            while ((lblMode.Visible || lblMode2.Visible) && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            Assert.False(lblMode.Visible);
            Assert.False(lblMode2.Visible);
        }
    }
}
