/*
 * Supplies the fixed Guid returned by ProductNotFound, parsed from the same literal on each read.
 */
using System;

namespace PacketParser.DefaultsCoding
{
    public class ProductDefault
    {
        public Guid ProductNotFound { get => Guid.Parse("e8bee3d0-df6f-44dd-a1a3-b1d21250c60d");}
    }
}
