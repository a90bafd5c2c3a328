namespace FormCustom.CurrencyTextBox
{
    public partial class DateBoxFa
    {
        /// <summary>
        /// The designers' setting that Enter makes no beep. The box takes every key itself (FarsiDate_KeyDown
        /// suppresses each key press), so Enter never beeps here, whatever the setting.
        /// </summary>
        public bool PreventEnterBeep { get; set; }
    }
}
