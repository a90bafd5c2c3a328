/*
 * Unit codes stored as character values: 'W' for weight and 'Q' for quantity.
 */
namespace ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu;

public enum Radin_Label_Printer_UnitPlu
{
    Weight = (int)'W',
    Quantity = (int)'Q',
}
