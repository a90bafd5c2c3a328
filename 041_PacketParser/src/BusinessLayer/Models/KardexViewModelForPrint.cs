/*
 * Print variant of the Kardex view model; BaseKardexViewModel receives the rounding digit count
 * and supplies all of its behavior.
 */
using System.ComponentModel.DataAnnotations;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class KardexViewModelForPrint : BaseKardexViewModel
    {
        public KardexViewModelForPrint(short digitForRound)
            : base(digitForRound)
        {
        }
    }
}
