/*
 * Wage filter: master type defaults to Wage, plus wage type, price and an optional status.
 */
namespace PacketParser.Filters.Khazane
{
    public class WageFilter
    {
        public Entities.EnKhazaneMaster? MasterType { get; set; } = Entities.EnKhazaneMaster.Wage;

        public Entities.EnWageType WageType { get; set; }

        public decimal Price { get; set; }

        public bool? Status { get; set; }
    }
}
