/*
 * Numeric codes for how a PLU is sold: by weight or by count.
 */
namespace ScaleDal.Radin.RadinPlu;

public enum RadinUnitPlu
{
    Weight = 1,
    Quantity = 2,
}
