/*
 * Wraps an EnWageCalculationMethod, set once through the constructor's _currency argument.
 * CalculationMethodName is its GetDisplay text translated by GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Wage
{
    public class WageCalculationMethodForDisplay
    {
        public EnWageCalculationMethod CalculationMethod { get; private set; }
        public string CalculationMethodName
        { get { return Utilities.GetTranslate(Utilities.GetDisplay(CalculationMethod)); } }

        public WageCalculationMethodForDisplay(EnWageCalculationMethod _currency)
        {
            CalculationMethod = _currency;
        }
    }
}
