using AccountingUi.UC;
using PacketParser.Entities;
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Sell_.Forms
{
    /// <summary>
    /// The actions a sale card can run (save, card reader, next invoice...): every card type but the targets a
    /// card points at (menu, group, product); a double click returns it as Current.
    /// </summary>
    public class frmActionList : ListWindowBase
    {
        public frmActionList(string contextGuid) : base(contextGuid, "عملیات", true)
        {
        }

        public CardType Current => SelectedRow as CardType;

        protected override Task<IList> ReadAsync()
            => Task.FromResult<IList>(Enum.GetValues(typeof(EnCardType)).Cast<EnCardType>().Distinct()
                .Where(q => q != EnCardType.Menu && q != EnCardType.PrdGroup && q != EnCardType.Product)
                .Select(q => new CardType(q)).ToList());
    }
}
