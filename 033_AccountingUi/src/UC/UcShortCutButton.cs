namespace AccountingUi.UC
{
    /// <summary>
    /// A quick-access button of the main window (bank, cash, sell, ...): FormCustom's desktop button, whose
    /// caption carries the shortcut key and whose OnClick event the main window handles.
    /// </summary>
    public class UcShortCutButton : FormCustom.UC.UcButtons
    {
    }
}
