using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Events;

namespace FormCustom.UC.Cards
{
    /// <summary>
    /// A card tile of one theme (CardManagement.GetTheme): it is loaded with a card and its
    /// actions, shows itself through Control, and raises the edit events of its menu.
    /// </summary>
    public interface IMasterCard
    {
        event Func<Guid, EnCardType, Task> OnMoreItemClicked;
        event Func<Guid, Task> OnEditCard;
        Func<Guid, Task<ReturnedSaveFuncInfo>> Action { get; }
        CardBusiness Data { get; }
        EnCardTheme Theme { get; }
        UserControl Control { get; }
        Guid TargetGuid { get; }
        Task SetDataAsync(CardBusiness _data, Guid targetGuid, List<CardActions> _actions, bool isShowContext);
    }
}
