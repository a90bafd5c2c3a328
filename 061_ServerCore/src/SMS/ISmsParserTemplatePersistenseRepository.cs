/*
 * Declares asynchronous storage operations for SMS parser templates: fetch the full list, save a
 * whole list or a single template, and delete one template by its Guid.
 */
using System;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Accounting;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.SMS
{
    public interface ISmsParserTemplatePersistenseRepository
    {
        Task<ReturnedSaveFuncInfoWithValue<List<SmsParserTemplate>>> GetAll();
        Task<ReturnedSaveFuncInfo> Save(List<SmsParserTemplate> smsParserTemplates);
        Task<ReturnedSaveFuncInfo> SaveAsync(SmsParserTemplate smsParserTemplate);
        Task<ReturnedSaveFuncInfo> DeleteAsync(Guid guid);
    }
}
