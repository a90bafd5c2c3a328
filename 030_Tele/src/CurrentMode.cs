/*
 * Two modes held in TelvebexPhone.Mode; Command, the first value, is the default.
 */
namespace Tele
{
    public enum CurrentMode
    {
        Command, Vioce
    }
}
