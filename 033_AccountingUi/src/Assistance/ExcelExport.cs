using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Assistance
{
    /// <summary>
    /// Writes a list to a file that Excel opens (comma-separated, UTF-8 with a BOM so Persian text
    /// shows): one column per public readable property of plain value type, headed by its
    /// DisplayName when it has one. The user picks the file, fileName being the suggestion.
    /// </summary>
    public static class ExcelExport
    {
        public static async Task<bool> ExportToExcelAsync<T>(IWin32Window owner, string fileName, IEnumerable<T> list)
        {
            using var dlg = new SaveFileDialog { FileName = fileName + ".csv", Filter = "Excel (CSV)|*.csv" };
            if (dlg.ShowDialog(owner) != DialogResult.OK) return false;
            var props = typeof(T).GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType)).ToList();
            var sb = new StringBuilder();
            sb.AppendLine(string.Join(",", props.Select(p =>
                Quote(p.GetCustomAttributes(typeof(DisplayNameAttribute), true).OfType<DisplayNameAttribute>().FirstOrDefault()?.DisplayName ?? p.Name))));
            foreach (var item in list ?? Enumerable.Empty<T>())
                sb.AppendLine(string.Join(",", props.Select(p => Quote(Convert.ToString(p.GetValue(item), System.Globalization.CultureInfo.InvariantCulture)))));
            using (var writer = new StreamWriter(dlg.FileName, false, new UTF8Encoding(true)))
                await writer.WriteAsync(sb.ToString());
            return true;
        }

        private static bool IsPlain(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(DateTime) || type == typeof(Guid);
        }

        private static string Quote(string value)
        {
            value ??= "";
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }
    }
}
