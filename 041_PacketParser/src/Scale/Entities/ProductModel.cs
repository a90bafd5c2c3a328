/*
 * Parses a block of product records read from a scale into ProductModel objects of five
 * comma-separated fields each, numbering memories from a given start. Every name assigned,
 * including those set in Parse, passes through ReverseName, which reverses digit runs inside the
 * name.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PacketParser.Scale.Entities
{
    public class ProductModel
    {
        public string ScaleName { get; set; }

        public short MemoryNumber { get; set; }

        public string Price { get; set; }

        private string _name;

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = ReverseName(value);
            }
        }

        public enum ProductType
        {
            Weight = 0,
            Number = 1,
            Enums = 2
        }

        public ProductType Type { get; set; }

        public string Code { get; set; }

        public string BarCode { get; set; }

        public static List<ProductModel> Parse(string data, int startIndex)
        {
            List<ProductModel> TempProducts = new List<ProductModel>();

            // Brackets are flattened so that "][" between records becomes a comma, and then
            // parentheses turn into spaces.
            data = data.Replace("@", "").Replace("$", "").Replace("\r", "").Replace("\n", "")
                .Replace("][", ",").Replace("[", "")
                .Replace("]", "");

            data = data.Replace("(", " ").Replace(")", " ");

            // Keeps the text after the first 'D' and drops the final character, so "xD1,2,3,4,5;"
            // becomes "1,2,3,4,5".
            if (data.Contains('D'))
            {
                data = data.Substring(data.IndexOf('D') + 1, data.Length - data.IndexOf('D') - 2);
            }

            string[] arr = data.Split(new char[] { ',' });
            for (int i = 0; i < arr.Count();)
            {
                // Initializers run in order, so MemoryNumber uses i at the start of the group:
                // with startIndex 100, the second group (i = 5) gets 101. A field count that is
                // not a multiple of five throws IndexOutOfRangeException, which Parse does not
                // catch.
                var temp = new ProductModel
                {
                    MemoryNumber = (short)(startIndex + Convert.ToInt32(i / 5)),
                    Price = arr[i++],
                    Name = arr[i++],
                    Type = GetProductType(arr[i++]),
                    Code = arr[i++],
                    BarCode = arr[i++],
                    ScaleName = "unknown"
                };
                TempProducts.Add(temp);
            }

            return TempProducts;
        }

        /// <summary>
        /// Text that fails to parse is logged and gives Weight; null converts to 0, which is also
        /// Weight, and numbers outside 0 to 2 are cast through without error.
        /// </summary>
        private static ProductType GetProductType(string typ)
        {
            ProductType result = ProductType.Weight;
            try { result = (ProductType)Convert.ToInt32(typ); } catch (Exception ex) { Serilog.Log.Error(ex, "could not parse product type"); }
            return result;
        }

        /// <summary>
        /// Each regex match needs at least two digits, optionally split by . * / or \. The match is
        /// reversed, its separators become /, and it is replaced everywhere in the name, while
        /// PatCount drops it so the loop reaches the next one. "Rice 2.5" becomes "Rice 5/2", "Pack
        /// 12" becomes "Pack 21", and "Pack 5" is unchanged. A null name is logged and returned as
        /// null.
        /// </summary>
        private string ReverseName(string PName)
        {
            try
            {
                string PatCount = "";
                PatCount = PName;
                while (true)
                {
                    Regex check = new Regex(@"([0-9]{1,}[.*/\\]*[0-9]{1,})");
                    Match match = check.Match(PatCount);
                    if (!match.Success) break;
                    string temVal = Reverse(match.Value.ToString());
                    temVal = temVal.Replace(".", "/").Replace("*", "/").Replace("\\", "/");
                    string replaceString = match.Value.ToString();
                    PName = PName.Replace(replaceString, temVal);
                    PatCount = PatCount.Replace(match.Value.ToString(), "");
                }
                return PName;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return PName;
            }
        }

        public static string Reverse(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
