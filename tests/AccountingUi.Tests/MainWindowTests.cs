using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Interfaces;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.FrmMainPartials;
using AccountingUi.WizardForms.New_Version;
using EntityCache;
using PacketParser.Entities;
using Xunit;

namespace AccountingUi.Tests
{
    /// <summary>The main window as the login opens it, and the login's step that opens the year's cache.</summary>
    public class MainWindowTests
    {
        /// <summary>Menu items whose pieces hold no handler (README names them).</summary>
        private static readonly string[] ItemsWithNoHandler =
        {
            "aToolStripMenuItem", "bToolStripMenuItem", "tsmCRM", "بازسازیاطلاعاتToolStripMenuItem1", "CMSPhoneBook",
            "CMMaliYearTransfer", "CMSShortCutKeys_", "CMS_SupportOnline", "CMFRSumMDPTEnteghal", "CMS_Web_Peyvandha",
            "mnuSpecial", "mnuVisitReport", "CMMaliyear", "CMBackGroundDefault_poya",
        };

        private static Delegate Handlers(Component component, Type owner, params string[] keyNames)
        {
            var key = keyNames.Select(n => owner.GetField(n, BindingFlags.Static | BindingFlags.NonPublic)).First(f => f != null).GetValue(null);
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
            return events[key];
        }

        [Fact]
        public void Every_menu_item_and_quick_access_button_reaches_its_handler()
        {
            // Waited for on the test's thread, where the window is then made (an await would make it on the pool).
            var cache = WindowWaits.Run(LocalStore.OpenAsync());
            var year = new SqlMaliYears { Guid = Guid.NewGuid(), MaliYear = 1404, TypeApp = ENSource.Accounting };
            using var main = new FRMMain(cache.ContextGuid, "6.0.0", year, true);

            var fields = typeof(FRMMain).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            var methods = typeof(FRMMain).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).Select(m => m.Name).ToList();
            var unhooked = new List<string>();
            foreach (var field in fields.Where(f => f.FieldType == typeof(ToolStripMenuItem)))
            {
                var item = (ToolStripMenuItem)field.GetValue(main);
                if (item == null || item.DropDownItems.Count > 0)
                    continue;
                var click = Handlers(item, typeof(ToolStripItem), "ClickEvent", "EventClick");
                if (click == null)
                    unhooked.Add(field.Name);
                // An item whose pieces hold <Name>_Click runs that handler.
                else if (methods.Contains(field.Name + "_Click"))
                    Assert.Contains(click.GetInvocationList(), d => d.Method.Name.StartsWith(field.Name + "_Click"));
            }
            Assert.Equal(ItemsWithNoHandler.OrderBy(n => n), unhooked.OrderBy(n => n));

            var buttons = fields.Where(f => f.FieldType == typeof(UC.UcShortCutButton)).ToList();
            Assert.Equal(17, buttons.Count);
            var onClick = typeof(FormCustom.UC.UcButtons).GetField("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var button in buttons)
            {
                var handler = (Delegate)onClick.GetValue(button.GetValue(main));
                Assert.True(handler != null, button.Name + " has no handler");
                Assert.Equal(button.Name + "_OnClick", handler.Method.Name);
            }
        }

        [Fact]
        public void A_user_without_the_production_rights_gets_no_production_entries_where_the_production_package_is_active()
        {
            var cache = WindowWaits.Run(LocalStore.OpenAsync());
            var year = new SqlMaliYears { Guid = Guid.NewGuid(), MaliYear = 1404, TypeApp = ENSource.Accounting };
            using var main = new FRMMain(cache.ContextGuid, "6.0.0", year, true);
            // As SetMenuAsync builds them for a simple edition: the user's rights, here every right but production's
            // insert and reports (so no AddTolid or TolidReport), and the installation's packages, with production's.
            var rights = new PacketParser.Access.AccessLevel { Tolid = new PacketParser.Access.TolidAccess { Tolid_Insert = false, Tolid_Report = false, Tolid_ReportSelf = false } };
            var config = new AccountingDal.Access.MenuAccessConfig { UserAccess = rights, ActivePackages = new List<Package> { Package.Tolid } };

            main.ApplyMenuAccess("title", new AccountingDal.Access.Accounting.clsPrimaryAccess(config), config);

            ToolStripMenuItem Item(string name) => (ToolStripMenuItem)typeof(FRMMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            Assert.False(Item("CMAADDTolid").Enabled);
            Assert.False(Item("TolidReport").Enabled);
            // The package still counts: the title names it.
            Assert.Contains(PacketParser.Utilities.GetTranslate("- بسته تولید فعال "), main.Text);
        }

        [Fact]
        public void The_logins_initializer_opens_the_years_cache_first()
        {
            var contextGuid = Guid.NewGuid().ToString();
            // The step FiscalYearHolder.SelectMaliYearAsync runs for an accounting year, with the year's connection
            // string. No SQL Server answers on it here, so the cache (JallaLio's Cache over that database) refuses to
            // open and the initializer stops with that error: the year is not opened without its cache.
            var initializer = new FiscalYearHolder(null, null, null, null, null, null, null, null, null, null, null)
                .GetInstance(ENSource.Accounting);
            var filter = new InitializerObject
            {
                ContextGuid = contextGuid,
                ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=Year1404;User ID=sa;Password=x;Connect Timeout=1",
                MaliYear = new SqlMaliYears { Guid = Guid.NewGuid(), MaliYear = 1404, TypeApp = ENSource.Accounting },
            };

            var result = WindowWaits.Run(initializer.InitAsync(filter, CancellationToken.None));

            Assert.True(result.HasError);
            Assert.Null(ClsCache.GetCache(contextGuid));
        }
    }
}
