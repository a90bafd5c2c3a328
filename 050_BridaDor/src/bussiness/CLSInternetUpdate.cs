/*
 * Declares an internal class that has no members.
 */
namespace BridaDor.bussiness
{
   internal class CLSInternetUpdate
    {
    }
}
