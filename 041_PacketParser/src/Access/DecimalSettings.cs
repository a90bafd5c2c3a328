/*
 * Holds a list of selected currency Guids; the list is null until assigned.
 */
using System.Collections.Generic;
using System;

namespace PacketParser.Access
{
    public class DecimalSettings
    {
        public List<Guid> SelectedCurrencyGuid { get; set; }
    }
}
