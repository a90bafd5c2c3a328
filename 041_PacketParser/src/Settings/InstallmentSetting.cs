/*
 * Installment settings holding one penalty settings object, created up front so it starts
 * non-null.
 */
namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region InstallmentSetting

        public class InstallmentSetting
        {
            public VajhEltezamSetting VajhEltezam { get; set; } = new VajhEltezamSetting();
        }
        #endregion
    }
}
