/*
 * Declares two contracts for Android-side storage. The first yields a context Guid as a string,
 * saves and deletes AndroidSms records asynchronously, and exposes a template helper. The helper
 * returns SMS parser templates synchronously, fetches them from a server asynchronously, and saves
 * a list of them.
 */
using PacketParser.Entities.Accounting;
using PacketParser.Entities.HesabYar;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Business.Global
{
    public interface AndroidCacheFactory
    {
        Task<String> GetContextGuid();
        Task SaveAsync(AndroidSms androidSms);
        Task DeleteAsync(AndroidSms androidSms);
        ISmsTemplateHelper SmsTemplateHelper { get; }
    }
    public interface ISmsTemplateHelper
    {
        List<SmsParserTemplate> GetAll();

        Task<List<SmsParserTemplate>> GetAllFromServer();

        void Save(List<SmsParserTemplate> smsTemplates);
    }
}
