using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PacketParser.Assistance.IO
{
    /// <summary>
    /// Line-based CSV files whose first line is a header row, read and written as UTF-8.
    /// </summary>
    public static class CsvFile
    {
        /// <summary>
        /// Reports an error when the file is missing or has no header line, so the caller can
        /// rebuild it.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<bool> Exsist(string fileName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                if (!File.Exists(fileName))
                    return ret.AddError($"File not found: {fileName}");
                string header = File.ReadLines(fileName, Encoding.UTF8).FirstOrDefault();
                if (string.IsNullOrWhiteSpace(header))
                    return ret.AddError($"File has no header line: {fileName}");
                ret.value = true;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns the data lines: the header line and blank lines are left out.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<string>> Read(string fileName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<string>>();
            try
            {
                ret.value = File.ReadLines(fileName, Encoding.UTF8)
                    .Skip(1)
                    .Where(line => !string.IsNullOrWhiteSpace(line))
                    .ToList();
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Creates (or overwrites) the file with the given lines, the first being the header; a
        /// missing folder is created.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<bool>> CrerateNewAsync(string fileName, IEnumerable<string> lines)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                using (var writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
                {
                    foreach (string line in lines ?? Enumerable.Empty<string>())
                        await writer.WriteLineAsync(line).ConfigureAwait(false);
                }
                ret.value = true;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
