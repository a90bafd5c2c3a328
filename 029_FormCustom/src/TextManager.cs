namespace FormCustom
{
    /// <summary>
    /// Text helpers of the desktop windows (the time-attendance start reads version numbers through it).
    /// </summary>
    public class TextManager
    {
        public static TextManager Instance { get; } = new TextManager();

        /// <summary>Keeps only the digits of the text; PacketParser.Text does the work.</summary>
        public string RemoveNoNumbers(string text, string empty = "") => PacketParser.Text.RemoveNoNumbers(text, empty);

        /// <summary>
        /// A number box's key filter: digits, one decimal point, the minus sign and the editing and
        /// moving keys pass; any other key is swallowed.
        /// </summary>
        public static void SetFloat(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            var k = e.KeyCode;
            bool digit = !e.Shift && (k >= System.Windows.Forms.Keys.D0 && k <= System.Windows.Forms.Keys.D9
                                      || k >= System.Windows.Forms.Keys.NumPad0 && k <= System.Windows.Forms.Keys.NumPad9);
            bool point = k == System.Windows.Forms.Keys.OemPeriod || k == System.Windows.Forms.Keys.Decimal;
            if (point && sender is System.Windows.Forms.Control box && box.Text.Contains(".")) point = false;
            bool minus = k == System.Windows.Forms.Keys.OemMinus || k == System.Windows.Forms.Keys.Subtract;
            bool editing = e.Control || k == System.Windows.Forms.Keys.Back || k == System.Windows.Forms.Keys.Delete || k == System.Windows.Forms.Keys.Tab
                           || k == System.Windows.Forms.Keys.Return || k == System.Windows.Forms.Keys.Escape
                           || k >= System.Windows.Forms.Keys.PageUp && k <= System.Windows.Forms.Keys.Down
                           || k >= System.Windows.Forms.Keys.F1 && k <= System.Windows.Forms.Keys.F24;
            if (!(digit || point || minus || editing)) e.SuppressKeyPress = true;
        }

        /// <summary>A quantity box's key filter: as SetFloat (quantities may have a fraction).</summary>
        public static void SetQuantity(object sender, System.Windows.Forms.KeyEventArgs e) => SetFloat(sender, e);
    }
}
