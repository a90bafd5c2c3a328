using System.Collections.Generic;
using System.Threading.Tasks;

namespace FormCustom.Excel
{
    /// <summary>What <see cref="frmAddExcel"/> imports into: its fields and the records read from the sheet.</summary>
    public interface IExcellMaster
    {
        List<IExcelProperty> Filds { get; }
        List<ExcellRecord> Records { get; set; }
    }

    /// <summary>One field of an <see cref="IExcellMaster"/> and the sheet column mapped to it (0: none).</summary>
    public interface IExcelProperty
    {
        string PropertyName { get; }
        /// <summary>The field's code name (the menu item's Name).</summary>
        string PropertyEnName { get; }
        int RowIndex { get; set; }
        /// <summary>Writes the cell text into the record being built and gives the record back.</summary>
        Task<object> SetValueAsync(object record, string value);
    }
}
