/*
 * Converts cards both ways between the business object and the stored entity. Each direction
 * copies identity, modification, status and display fields one by one onto the caller's
 * destination, or onto a new instance when none is given, and returns it as an already completed
 * task. The four text attributes are the only fields that change shape: they are written as JSON
 * strings and read back as CardAttribute values.
 */
using JallaLio.Entities.Global;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using PacketParser;
using Serilog;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories.Global;

internal class CardPersistenceRepository : PersistenceRepository<CardBusiness, Card>, ICardRepository
{
	#region classes

	private class mapper : IItemAsyncMapper<CardBusiness, Card>, IItemAsyncMapper<Card, CardBusiness>
	{



		public Task<Card> MapAsync(string contextGuid, CardBusiness? source, Card? destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// A null source yields a completed task holding null, even if a destination was
				// passed in; that destination is left untouched.
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				destination ??= new Card();

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				// The four CardAttribute values are serialized to JSON so the entity holds them as
				// plain strings; the reverse mapping parses these same properties.
				destination.TextString1 = source.Text1.ToStringJson();
				destination.TextString2 = source.Text2.ToStringJson();
				destination.TextString3 = source.Text3.ToStringJson();
				destination.TextString4 = source.Text4.ToStringJson();
				destination.Theme = source.Theme;
				destination.ToolTipMessage = source.ToolTipMessage;
				destination.Image = source.Image;
				destination.BackColor = source.BackColor;
				destination.Type = source.Type;
				destination.Target = source.Target;

			}
			catch (Exception ex)
			{
				// Any failure during copying or JSON conversion is logged and rethrown with throw;
				// so callers still get the original exception and stack trace.
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		public Task<CardBusiness> MapAsync(string contextGuid, Card? source, CardBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				// The business object is created with the caller's context identifier only when no
				// destination was supplied.
				destination ??= new CardBusiness(contextGuid);

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				// Each stored JSON string is parsed back into a CardAttribute, matching the
				// serialization in the opposite direction.
				destination.Text1 = source.TextString1.FromJson<CardAttribute>();
				destination.Text2 = source.TextString2.FromJson<CardAttribute>();
				destination.Text3 = source.TextString3.FromJson<CardAttribute>();
				destination.Text4 = source.TextString4.FromJson<CardAttribute>();
				destination.Theme = source.Theme;
				destination.ToolTipMessage = source.ToolTipMessage;
				destination.Image = source.Image;
				destination.BackColor = source.BackColor;
                destination.Type = source.Type;
                destination.Target = source.Target;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}
	}

	#endregion
}
