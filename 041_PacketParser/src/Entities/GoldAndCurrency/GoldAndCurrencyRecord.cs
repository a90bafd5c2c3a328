/*
 * A price for one Namad at one DateM, compared by value.
 */
using System;

namespace PacketParser.Entities.GoldAndCurrency;

public record GoldAndCurrencyRecord
{
    public decimal Price { get; set; }

    public string Namad { get; set; }

    public DateTime DateM { get; set; }
}
