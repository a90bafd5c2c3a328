/*
 * Abstract base so that each validator implements only Validate, which returns a result carrying a
 * bool value.
 */
namespace ScaleWirelessApi.Validator
{
    using PacketParser.BusinessLayer;

    public abstract class BaseValidator<T> : IValidator<T>
    {
        public abstract ReturnedSaveFuncInfoWithValue<bool> Validate(T value);
    }
}
