/*
 * Pairs an enum value with its display text, which Utilities.GetDisplay computes again on each
 * read, and can build one wrapper per value the enum type declares.
 */
using System;
using System.Collections.Generic;

namespace PacketParser
{

    public class EnumForDisplay<T> where T : Enum
    {
        public EnumForDisplay(T enumItem)
        {
            EnumItem = enumItem;
        }

        public T EnumItem { get; }

        public string ItemForDisplay => Utilities.GetDisplay(EnumItem);

        public static List<EnumForDisplay<T>> GetAll()
        {
            var result = new List<EnumForDisplay<T>>();
            // Values come back sorted by their underlying numbers, and the items created are base
            // EnumForDisplay<T> objects, not subclass objects.
            foreach (T enumItem in Enum.GetValues(typeof(T)))
            {
                result.Add(new EnumForDisplay<T>(enumItem));
            }

            return result;
        }
    }
}
