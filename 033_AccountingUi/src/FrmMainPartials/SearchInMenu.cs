using System.Collections.Generic;
using System.Windows.Forms;
using FormCustom.Menu;

namespace AccountingUi.Assistance
{
    /// <summary>
    /// The main menu as the menu search sees it: every clickable entry (an item with no sub-items) with its path for
    /// display, its own text (stretch characters dropped) for matching, its enabled state and a click.
    /// (Under AccountingUi.Assistance, where both main-window callers look for it: FrmMainAccess names it
    /// Assistance.SearchInMenu.)
    /// </summary>
    public class SearchInMenu : ISearchInMenu
    {
        private readonly MenuStrip _menu;

        public SearchInMenu(MenuStrip menu)
        {
            _menu = menu;
        }

        public IEnumerable<SearchInMenuStrip> ListItems
        {
            get
            {
                var list = new List<SearchInMenuStrip>();
                if (_menu != null)
                    foreach (ToolStripItem item in _menu.Items)
                        Add(list, item, "");
                return list;
            }
        }

        private static void Add(List<SearchInMenuStrip> list, ToolStripItem item, string path)
        {
            if (!(item is ToolStripMenuItem menuItem))
                return;
            var text = (menuItem.Text ?? "").Replace("&", "");
            var fullPath = path.Length == 0 ? text : path + " > " + text;
            if (menuItem.DropDownItems.Count == 0)
            {
                list.Add(new SearchInMenuStrip
                {
                    Enable = menuItem.Enabled,
                    Text = fullPath,
                    ShortText = text.Replace("ـ", ""),
                    Func = () => menuItem.PerformClick()
                });
                return;
            }
            foreach (ToolStripItem child in menuItem.DropDownItems)
                Add(list, child, fullPath);
        }
    }
}
