using System.Text.RegularExpressions;

namespace EntityCache.Business
{
    /// <summary>
    /// یک الگو را در متن قالب چاپ جستجو می کند؛ بلوک تکرار شونده ردیف ها (مثلا ROW...ROW/) با آن
    /// از قالب جدا می شود
    /// </summary>
    public class ClsRegex
    {
        public ClsRegex(string input, string pattern)
        {
            Input = input ?? "";
            Pattern = pattern;
            Match = Regex.Match(Input, pattern ?? "");
        }

        public string Input { get; }
        public string Pattern { get; }
        public Match Match { get; }

        /// <summary>متن نخستین تطابق؛ بدون تطابق رشته خالی است</summary>
        public string SuccessfullMatch => Match.Success ? Match.Value : "";
    }
}
