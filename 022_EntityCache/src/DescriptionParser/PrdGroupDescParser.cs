/*
 * Builds and fills text templates for product groups. GetPrdGroupDescListAsync returns four
 * placeholder tokens, and each token is a translated label wrapped in angle brackets.
 * GetStringAsync replaces those same tokens in a template with values taken from a
 * PrdGroupBusiness. The token properties translate again on every access, so both methods produce
 * the same strings only if GetTranslate returns the same text each time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;

namespace EntityCache.DescriptionParser
{
	public static class PrdGroupDescParser
	{
		public static async Task<List<string>> GetPrdGroupDescListAsync(string contextGuid,
			PacketParser.Entities.EnSystem system, CancellationToken token)
		{
			var retList = new List<string>();
			try
			{
				// Tokens are added in the order Code, Name, ShortName, FullCode, and that is the
				// order callers receive them in.
				retList.AddRange(new[]
				{
					Code,
					Name,
					ShortName,
					FullCode
				});
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}

			return retList;
		}

		private static string Code => "<" + PacketParser.Utilities.GetTranslate("کد گروه کالا") + ">";
		private static string FullCode => "<" + PacketParser.Utilities.GetTranslate("کدکامل گروه کالا") + ">";
		private static string Name => "<" + PacketParser.Utilities.GetTranslate("نام گروه کالا") + ">";
		private static string ShortName => "<" + PacketParser.Utilities.GetTranslate("نام کوتاه گروه کالا") + ">";

		public static async Task<string> GetStringAsync(this PrdGroupBusiness p, string template,
			EnSystem system, CancellationToken token = default,
			string tranName = "")
		{
			try
			{
				template = template.Replace(ShortName, p.ShortName);
				template = template.Replace(Name, p.Name);
				// The numeric code is turned into a string, passed through ParseToDecimal(0, 3),
				// and then put in place of the token as a string again.
				template = template.Replace(Code, p.Code.ToString().ParseToDecimal(0, 3).ToString());
				template = template.Replace(FullCode, p.FullCode.ToString().ParseToDecimal(0, 3).ToString());
				
			}
			catch (Exception ex)
			{
				// If any step throws, the template is returned with only the replacements made
				// before the failure.
				WebErrorLog.Instance.StartLog(ex);
			}

			return template;
		}
	}
}
