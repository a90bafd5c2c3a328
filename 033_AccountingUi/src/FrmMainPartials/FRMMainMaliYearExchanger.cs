/*
 * Fills the other-databases context menu with one submenu per company, listing that company's
 * financial years except the open one. It hides the databases picture when exactly one active year
 * exists. Any failure, including a null current year, is logged rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using AccountingDal.SqlServerMaliYearClass;

namespace AccountingUi.FrmMainPartials;

public partial class FrmMain
{
    /*
           database
               بر اساس لیست شرکت های موجود لیست سال های مالی را لود میکند
    */
    private async Task LoadMaliYearsListAsync(SqlMaliYears current)
    {
        try
        {
            _current = current;

            if (_current == null)
            {
                // Thrown inside the try, so it lands in the catch below and is only logged;
                // _current has already been set to null by then.
                throw new ArgumentNullException("the current maliyear is null");
            }

            var company = SqlCompany.GetAll();

            if (company != null && company.Any())
            {
                // Only years with ST true count here, newest first by CreateTime; this list serves
                // just the count check.
                var list = company?.Where(q => q.MaliYears?.Any() == true)?.SelectMany(q => q.MaliYears)?
                    .Where(p => p != null && p.ST == true)?.ToList()?.OrderByDescending(q => q.CreateTime);

                // Zero active years also falls to the else branch and builds the menu.
                if (list?.Count() == 1)
                {
                    picShowDatabases.Visible = false;
                }
                else
                {
                    var allchaildren = new List<ToolStripItem>();

                    foreach (var comp in company)
                    {
                        if (comp?.MaliYears?.Any() == true)
                        {
                            var item = new ToolStripMenuItem() { Text = comp.Name };
                            // A GUID without hyphens gives each submenu a unique name.
                            item.Name = Guid.NewGuid().ToString().Replace("-", string.Empty);

                            foreach (var maliyear in comp.MaliYears)
                            {
                                // Skips the year whose Guid matches the open one; this loop does
                                // not filter on ST.
                                if (maliyear.Guid == _current?.Guid)
                                    continue;

                                item.DropDownItems.Add(await HandleNewMaliYerAsync(maliyear));
                            }

                            allchaildren.Add(item);
                        }
                    }

                    cmOtherDatabases.Items.AddRange(allchaildren.ToArray());
                }
            }
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

}
