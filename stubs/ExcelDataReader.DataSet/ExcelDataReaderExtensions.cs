// Stand-in for the ExcelDataReader.DataSet package: reads every sheet of an IExcelDataReader into a
// DataSet, one DataTable per sheet, with the members frmAddExcel (FormCustom) calls.
using System;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>How a sheet becomes a table.</summary>
    public class ExcelDataTableConfiguration
    {
        /// <summary>The first row names the columns instead of being data.</summary>
        public bool UseHeaderRow { get; set; }
    }

    /// <summary>How the reader becomes a data set: one table configuration per sheet.</summary>
    public class ExcelDataSetConfiguration
    {
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader self, ExcelDataSetConfiguration configuration = null)
        {
            var result = new DataSet();
            self.Reset();
            do
            {
                var tableConfig = configuration?.ConfigureDataTable?.Invoke(self) ?? new ExcelDataTableConfiguration();
                result.Tables.Add(ReadTable(self, tableConfig));
            }
            while (self.NextResult());
            return result;
        }

        private static DataTable ReadTable(IExcelDataReader reader, ExcelDataTableConfiguration config)
        {
            var table = new DataTable(reader.Name);
            bool first = true;
            while (reader.Read())
            {
                if (first)
                {
                    first = false;
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = config.UseHeaderRow ? Convert.ToString(reader.GetValue(i)) : null;
                        if (string.IsNullOrEmpty(name))
                            name = "Column" + i;
                        string unique = name;
                        for (int n = 1; table.Columns.Contains(unique); n++)
                            unique = name + "_" + n;
                        table.Columns.Add(unique, typeof(object));
                    }
                    if (config.UseHeaderRow)
                        continue;
                }

                var row = table.NewRow();
                for (int i = 0; i < reader.FieldCount && i < table.Columns.Count; i++)
                    row[i] = reader.GetValue(i) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
