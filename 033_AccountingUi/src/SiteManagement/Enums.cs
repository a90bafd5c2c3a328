/*
 * FontSize ends with NA, and ReadyState runs from Uninitialized to Complete in five steps.
 */
namespace AccountingUi.SiteManagement;

public enum SelectionType { Text, Control, None, }
public enum FontSize { One, Two, Three, Four, Five, Six, Seven, NA};
/// <summary>
/// ReadyState
/// </summary>
public enum ReadyState { Uninitialized, Loading, Loaded, Interactive, Complete };
