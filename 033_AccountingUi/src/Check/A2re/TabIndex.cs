/*
 * Names two tabs by a short index, and implicit numbering gives Daryaftani 0 and Pardakhtani 1.
 */
namespace AccountingUi.Check.A2re;

public enum TabIndex : short {
    Daryaftani,
    Pardakhtani
}
