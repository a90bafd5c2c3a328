/*
 * Declares the Parser class in PcPosClassLibrary; it has no members.
 */
namespace PcPosClassLibrary
{
    class Parser
    {
    }
}
