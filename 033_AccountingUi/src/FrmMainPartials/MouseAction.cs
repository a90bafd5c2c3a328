/*
 * Two mouse states, Enter and Leave, valued zero and one.
 */
namespace AccountingUi.FrmMainPartials;

public enum MouseAction
{
    Enter,
    Leave
}
