/*
 * Contract for checking a value of type T, reporting a boolean result.
 */
using PacketParser.BusinessLayer;

namespace ScaleWirelessApi.Validator
{
    public interface IValidator<T>
    {
        ReturnedSaveFuncInfoWithValue<bool> Validate(T value);
    }
}
