/*
 * Pairs an int number with a flag that marks it as the default.
 */
namespace PacketParser.Issabel
{
    public class SolvereneNumber
    {
        public int Number { get; set; }

        public bool IsDefault { get; set; }
    }
}
