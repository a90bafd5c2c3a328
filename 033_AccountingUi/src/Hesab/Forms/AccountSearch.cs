using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms
{
    /// <summary>
    /// What the account pickers (AccountPickerForm) and the account lists (UC.UCAccountListBase) share: the grid of
    /// code, name and one more column, and the detail-account filter built from a search text.
    /// </summary>
    internal static class AccountSearch
    {
        /// <summary>A read-only, one-row-select grid of code, name and a third column.</summary>
        public static DataGridView NewAccountGrid(int codeWidth, string nameHeader, string detailName, string detailHeader,
            int detailWidth)
        {
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                Name = "DGrid",
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "DGCode", HeaderText = "کد", Width = codeWidth });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "DGName", HeaderText = nameHeader, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = detailName, HeaderText = detailHeader, Width = detailWidth });
            return grid;
        }

        /// <summary>
        /// The detail accounts for a search text: the text goes to the code where it is a number, else to the name.
        /// </summary>
        public static TafsilFilter TafsilFilter(string search, HesabType? hesabType = null, Guid? relatedMoeinGuid = null,
            EnTafsilLevel tafsilLevel = EnTafsilLevel.None, bool? status = true)
        {
            var isCode = search.Length > 0 && search.All(char.IsDigit);
            return new TafsilFilter
            {
                HesabType = hesabType,
                CodeSearchString = isCode ? search : "",
                NameSearchString = isCode ? "" : search,
                RelatedMoeinGuid = relatedMoeinGuid,
                Status = status,
                TafsilLevel = tafsilLevel
            };
        }

        /// <summary>The detail-account level of a ledger relation level (One..Four); None for any other.</summary>
        public static EnTafsilLevel TafsilLevel(EnMoeinTafsilRelationLevel level) => level switch
        {
            EnMoeinTafsilRelationLevel.One => EnTafsilLevel.Level1,
            EnMoeinTafsilRelationLevel.Two => EnTafsilLevel.Level2,
            EnMoeinTafsilRelationLevel.Three => EnTafsilLevel.Level3,
            EnMoeinTafsilRelationLevel.Four => EnTafsilLevel.Level4,
            _ => EnTafsilLevel.None
        };
    }
}
