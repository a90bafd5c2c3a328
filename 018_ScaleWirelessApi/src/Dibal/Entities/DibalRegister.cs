/*
 * Carries one register string passed in arrays to the native register-sending call.
 */
namespace ScaleWirelessApi.Dibal.Entities
{
    public struct DibalRegister
    {
        public string register;
        private int sendCompleted;
    }
}
