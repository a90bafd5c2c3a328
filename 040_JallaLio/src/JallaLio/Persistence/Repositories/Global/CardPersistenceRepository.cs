/*
 * Stores cards by converting between the business-layer CardBusiness and the stored Card row
 * through one private mapper that handles both directions. MapFromDatabase and MapToDatabase both
 * return that same mapper instance, so clearing it in Dispose disables mapping both ways. The four
 * text fields are JSON strings in the row and CardAttribute objects in the business type. Every
 * other field is copied across unchanged.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using EntityCache.Persistence.Repositories.Global;
using Microsoft.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Global
{
    internal class CardPersistenceRepository : PersistenceRepository<CardBusiness, Card>, ICardRepository
    {

        #region IRepository
        public override IItemAsyncMapper<Card, CardBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CardBusiness, Card> MapToDatabase => Mapper;
        /// <summary>
        /// Reports that Card rows carry a Status value; both mapping directions copy it.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        /// <summary>
        /// Reports that Card rows carry a Modified value; both mapping directions copy it.
        /// </summary>
        public override bool HasModified { get { return true; } }

        public bool IsDisposed { get; private set; }
        #endregion IRepository

        public CardPersistenceRepository(ContextHolder db) : base(db) { }
        private mapper Mapper { get; set; } = new mapper();

        public override void Dispose()
        {
            try
            {
                // A second Dispose call returns here. IsDisposed is set before base.Dispose runs,
                // so even a throwing base.Dispose is not retried.
                if (IsDisposed) return;
                IsDisposed = true;

                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal exceptions are logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        #region class
        private class mapper : IItemAsyncMapper<CardBusiness, Card>, IItemAsyncMapper<Card, CardBusiness>
        {
            /// <summary>
            /// Maps from the business type to the row. A passed-in destination is overwritten in
            /// place and returned; otherwise a new Card is created.
            /// </summary>
            public Task<Card> MapAsync(string contextGuid, CardBusiness source, Card destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result even when a destination was supplied, and
                    // that destination is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new Card();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    // The text fields are serialized with ToStringJson, and the reverse mapping
                    // reads them back with FromJson<CardAttribute>, so the two sides must change
                    // together.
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
                    Log.Error(ex, "");
                    // The method is not async, so this rethrow reaches the caller directly rather
                    // than as a faulted task.
                    throw;
                }

                return Task.FromResult(destination);
            }
            public Task<CardBusiness> MapAsync(string contextGuid, Card source, CardBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // A new business object is tied to the caller's contextGuid.
                        destination = new CardBusiness(contextGuid);
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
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
            public Task<List<Card>> MapListAsync(string contextGuid, IEnumerable<CardBusiness> source, List<Card> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Hands the whole sequence and this mapper to MapperUtilities.MapListAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<CardBusiness>> MapListAsync(string contextGuid, IEnumerable<Card> source, List<CardBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion
    }
}
