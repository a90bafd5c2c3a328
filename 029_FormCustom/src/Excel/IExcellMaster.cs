using System.Collections.Generic;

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
        int RowIndex { get; set; }
    }
}
