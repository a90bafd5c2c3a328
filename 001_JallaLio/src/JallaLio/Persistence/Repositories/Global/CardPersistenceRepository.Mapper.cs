/*
 * Converts between CardBusiness objects and stored Card entities in both directions. Most fields
 * are copied directly, but the four text attributes are turned into JSON: on the way to the entity
 * they become the TextString1–TextString4 strings, and on the way back they are parsed again as
 * CardAttribute objects. Each overload fills the destination it is given, or a new one, and
 * returns a completed task from inside its try block. Cancellations are rethrown. Other exceptions
 * are logged through WebErrorLog and then rethrown.
 */
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Global
{

    class CardPersistenceRepository : PersistenceRepository<CardBusiness, Entities.Global.Card>, ICardRepository
    {

        /// <summary>
        /// One class implements both directions, and overload resolution picks the direction from
        /// the argument types.
        /// </summary>
        class mapper : IItemAsyncMapper<CardBusiness, Entities.Global.Card>, IItemAsyncMapper<Entities.Global.Card, CardBusiness>
        {

            public Task<JallaLio.Entities.Global.Card> MapAsync(string contextGuid, CardBusiness source, JallaLio.Entities.Global.Card destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    // A null source yields a completed task holding null. The destination argument
                    // is discarded in that case.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Entities.Global.Card();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    // Each CardAttribute is serialized separately, so one card stores four
                    // independent JSON strings rather than a single document.
                    destination.TextString1 =PacketParser.Json.ToStringJson( source.Text1);
                    destination.TextString2 =PacketParser.Json.ToStringJson( source.Text2);
                    destination.TextString3 =PacketParser.Json.ToStringJson( source.Text3);
                    destination.TextString4 =PacketParser.Json.ToStringJson( source.Text4);
                    destination.Theme = source.Theme;
                    destination.ToolTipMessage = source.ToolTipMessage;
                    destination.Image = source.Image;
                    destination.BackColor = source.BackColor;
                    destination.Type = source.Type;

                    // The return sits inside the try, so any failure while building the result
                    // goes through the handlers below.
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    // A real cancellation skips the logging handler and propagates unchanged.
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains this phrase is turned into a fresh
                    // OperationCanceledException. The original is neither logged nor kept.
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<CardBusiness> MapAsync(string contextGuid, Entities.Global.Card source, CardBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CardBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    // This reverses the serialization above, reading each stored string back as a
                    // CardAttribute, so both directions must use the same JSON shape.
                    destination.Text1 = source.TextString1.FromJson<CardAttribute>();
                    destination.Text2 = source.TextString2.FromJson<CardAttribute>();
                    destination.Text3 = source.TextString3.FromJson<CardAttribute>();
                    destination.Text4 = source.TextString4.FromJson<CardAttribute>();
                    destination.Theme = source.Theme;
                    destination.ToolTipMessage = source.ToolTipMessage;
                    destination.Image = source.Image;
                    destination.BackColor = source.BackColor;
                    destination.Type = source.Type;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }
    }
}
