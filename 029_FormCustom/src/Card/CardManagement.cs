using FormCustom.UC.Cards;
using PacketParser.Entities;
using System;

namespace FormCustom.Card
{
	public class CardManagement
    {
        /// <summary>
        /// Creates a new display template for each call, so callers must not expect a shared
        /// instance.
        /// </summary>
        public static IMasterCard GetTheme(EnCardTheme theme)
        {
            try
            {
                switch (theme)
                {
                    case EnCardTheme.Template_1: return new UcCardTemplate1();
                    case EnCardTheme.Template_2: return new UcCardTemplate2();
                    case EnCardTheme.Template_3: return new UcCardTemplate3();
                    case EnCardTheme.Template_4: return new UcCardTemplate4();
                    case EnCardTheme.Template_5: return new UcCardTemplate5();
                    case EnCardTheme.Template_6: return new UcCardTemplate6();
                    case EnCardTheme.Template_7: return new UcCardTemplate7();
                    case EnCardTheme.Template_8: return new UcCardTemplate8();
                    case EnCardTheme.Template_9: return new UcCardTemplate9();
                    case EnCardTheme.Template_10: return new UcCardTemplate10();
                    // An unmapped theme falls through and returns null. Callers need to handle
                    // that case, since only constructor failures are rethrown.
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
                // The error is logged and then rethrown, so a failing template still reaches the
                // caller.
                throw;
            }
            return null;
        }
    }
}
