/*
 * Exposes fixed Guid identifiers for price kinds: eight numbered sell tiers, three buy tiers, a
 * regular price, last-buy and last-sell variants, an average buy, a period-start value and a
 * current saved value. Every getter returns the same value on each call, so any instance can serve
 * as the lookup for these keys.
 */
using System;
namespace PacketParser.DefaultsCoding;

/// <summary>
/// Holds no fields, so separate instances are interchangeable; it is not static, so callers must
/// create one to read the keys.
/// </summary>
public class PriceDefaults
{
    /// <summary>
    /// Guid.Parse runs on each read and builds a fresh value; Guid compares by value, so equality
    /// checks against stored ids still match.
    /// </summary>
    public Guid Sell1 { get { return Guid.Parse("9e617976-9552-4662-b53a-3d82b7681465"); } }
    public Guid Sell2 { get { return Guid.Parse("0c085993-a59c-474e-b18b-f30c63a6c2cc"); } }
    public Guid Sell3 { get { return Guid.Parse("a0aa3d53-39a3-4df4-8bfd-f71b32e04b12"); } }
    public Guid Sell4 { get { return Guid.Parse("2c0a1350-c276-4c89-8721-42fac9535ef5"); } }
    public Guid Sell5 { get { return Guid.Parse("1730fd26-166c-4882-b026-f36a6f08a576"); } }
    public Guid Sell6 { get { return Guid.Parse("42be4b90-018e-4eb9-9dce-b3ffd1aceb3c"); } }
    public Guid Sell7 { get { return Guid.Parse("a7540e56-f295-4f50-a1d7-be6e6f6b22b6"); } }
    public Guid Sell8 { get { return Guid.Parse("1fd9a513-8533-4f6b-8af3-736f4235c340"); } }

    public Guid RegularPrice { get { return Guid.Parse("3b5ea102-362d-4c4c-9fbf-e44d2a7fd222"); } }
    public Guid Buy1 { get { return Guid.Parse("36168c4a-ee09-424a-b480-98f26943ee4f"); } }
    public Guid Buy2 { get { return Guid.Parse("d7baf7ad-82c6-43d6-9a7c-be1c4a5dba40"); } }
    public Guid Buy3 { get { return Guid.Parse("ff6244b3-a4cc-4414-9038-5742c788549f"); } }
    public Guid LastBuy { get { return Guid.Parse("db55c43d-7acd-41b8-b772-29940752a6e7"); } }
    public Guid LastSellToAll { get { return Guid.Parse("f2fb4704-9544-49a9-94c5-49eb162734c9"); } }
    public Guid LastSellToTafsil { get { return Guid.Parse("a6f91c83-635a-4571-9e92-170467379393"); } }
    public Guid LastBuyFromAll { get { return Guid.Parse("a5137935-0065-49da-a372-ad3fdfc1e04f"); } }
    public Guid LastBuyFromTafsil { get { return Guid.Parse("8eadbdea-dbd4-40d7-9f73-d66c061ff904"); } }
    public Guid AverageBuy { get { return Guid.Parse("64c19176-eee5-43d5-9ff3-ab5b7ec5de52"); } }
    public Guid BeginPeriod { get { return Guid.Parse("cd27e473-3ead-47d4-92d4-b0dd473cbbd3"); } }
    public Guid CurrentSaved { get { return Guid.Parse("a27215d3-f8a5-4592-a98f-7e7972e2058e"); } }
}
