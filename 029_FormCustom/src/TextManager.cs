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
    }
}
