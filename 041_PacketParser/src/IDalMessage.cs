using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Department;
using PacketParser.Entities.Message;

/// <summary>
/// Storage for web messages, scoped per department by a short depID.
/// </summary>
public interface IDalMessage
{
    /// <summary>
    ///  ثبت پیام در دیتابیس / با منبع وب
    /// </summary>
    /// <param name="webMessage"></param>
    /// <param name="depID"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<ReturnedSaveFuncInfoWithValue<long>> InsertAsync(WebMessage webMessage, short depID, CancellationToken token);

    /// <summary>
    ///  بروز رسانی تاریخ ارسال و دریافت در دیتابیس
    /// </summary>
    /// <param name="id"></param>
    /// <param name="depId"></param>
    /// <param name="en"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<ReturnedSaveFuncInfoWithValue<bool>> UpdateAsync(long id, short depId, enMessageSender en, CancellationToken token);

    /// <summary>
    /// دریافت نتایج جستجو در دیتابیس / با شماره فرستنده و وضعیت
    /// </summary>
    /// <param name="enWeb"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<List<WebMessage>> GetAllAsync(enMessageSender enWeb, CancellationToken token,EnTelegramType encontactType);

    /// <summary>
    /// دریافت نتایج جستجو در دیتابیس / با شماره فرستنده و وضعیت
    /// </summary>
    /// <param name="enWeb"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<List<WebMessage>> GetAllAsync(short depId, enMessageSender enWeb, CancellationToken token, EnTelegramType encontactType);

    /// <summary>
    /// دریافت نتایج جستجو در دیتابیس / با شماره فرستنده و وضعیت
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="depID"></param>
    /// <param name="enWeb"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<List<WebMessage>> GetAllAsync(long sender, short depID, enMessageSender enWeb, CancellationToken token, EnTelegramType encontactType);

    /// <summary>
    /// Returns a single message for one department and sender number, not a list.
    /// </summary>
    Task<WebMessage> GetNextMessageAsync(short depID, long senderNumber, CancellationToken token, EnTelegramType encontactType);

    /// <summary>
    /// Three overloads give the same holiday notice for a department, a user or an ILkInfo.
    /// </summary>
    Task SendMessageActivationCodeOnHolidaysAsync(WebDepartment department);

    Task SendMessageActivationCodeOnHolidaysAsync(WebUser user);

    Task SendMessageActivationCodeOnHolidaysAsync(ILkInfo lk);

}
