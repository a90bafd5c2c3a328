/*
 * Pairs a word id with an entity Guid under a context, satisfying IIndexEntity. The static
 * IndexProductsAsync takes the context, a sender and an async UI-update callback with a token.
 */
using EntityCache.Repository;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Filters.Configs;
using Ninject;

namespace EntityCache.Business
{
    public class IndexEntityBusiness : IIndexEntity
    {
        public string ContextGuid { get; set; }
        public int WordId { get; set; }
        public Guid EntityGuid { get ; set ; }
        /// <summary>
        /// The context string is stored as given and is not checked against ClsCache here.
        /// </summary>
        public IndexEntityBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public static async Task IndexProductsAsync(string ContextGuid, object sender, Func<object, UpdateUiParams, Task> UiUpdateAction, CancellationToken token = default)
        {
        }
    }
}
