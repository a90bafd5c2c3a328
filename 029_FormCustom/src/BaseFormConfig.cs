/*
 * Flags that choose which form adjustments apply; ChangeFont starts true, the other two start
 * false.
 */
namespace FormCustom
{
    public class BaseFormConfig
    {
        public bool ChangeFont { get; set; } = true;
        public bool ChangeOriginalKey { get; set; }
        public bool ChangeBackColor { get; set; }
    }
}
