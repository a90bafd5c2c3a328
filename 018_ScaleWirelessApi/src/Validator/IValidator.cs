/*
 * Generic contract that checks a value and returns a bool-valued save result.
 */
using PacketParser.BusinessLayer;

namespace ScaleWirelessApi.Validator
{
    public interface IValidator<T>
    {
        ReturnedSaveFuncInfoWithValue<bool> Validate(T value);
    }
}
