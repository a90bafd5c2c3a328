/*
 * Two static factory slots that stay null until a caller assigns them.
 */
using AccountingDal.Interfaces;

namespace AccountingDal.Settings.BazsaziData
{
    public class Bazsazi
    {
        public static IBazsaziFactory AccountingBazsaziInstanceFactory { get; set; }

        public static IBazsaziFactory BajeBazsaziInstanceFactory { get; set; }
    }
}
