/*
 * Maps an EnCardTheme value to a newly created card template control, returned through the
 * IMasterCard interface, so callers get a fresh instance on every call.
 */
using FormCustom.UC.Cards;
using PacketParser.Entities;
using System;

namespace FormCustom.Card
{
	public class CardManagement
    {
        public static IMasterCard GetTheme(EnCardTheme theme)
        {
            try
            {
                switch (theme)
                {
                    case EnCardTheme.Theme1: return new UcCardTemplate1();
                    case EnCardTheme.Theme2: return new UcCardTemplate2();
                    case EnCardTheme.Theme3: return new UcCardTemplate3();
                    case EnCardTheme.Theme4: return new UcCardTemplate4();
                    case EnCardTheme.Theme5: return new UcCardTemplate5();
                    case EnCardTheme.Theme6: return new UcCardTemplate6();
                    case EnCardTheme.Theme7: return new UcCardTemplate7();
                    case EnCardTheme.Theme8: return new UcCardTemplate8();
                    case EnCardTheme.Theme9: return new UcCardTemplate9();
                    case EnCardTheme.Theme10: return new UcCardTemplate10();
                    // Any value outside Theme1 to Theme10 falls through to the final return, so
                    // callers must handle a null result.
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                // A failure while building a template is logged and rethrown, so a null return
                // only ever means an unmatched theme.
                Serilog.Log.Error(exp, string.Empty);
                throw;
            }
            return null;
        }
    }
}
