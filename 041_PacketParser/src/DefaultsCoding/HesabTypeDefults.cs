/*
 * Holds five fixed Guids for default account types, as mutable instance fields parsed again
 * whenever a HesabTypeDefults is created.
 */
using System;

namespace PacketParser.DefaultsCoding
{
    public class HesabTypeDefults
    {
        // defatul type hesabs
        public Guid Darayi = Guid.Parse("ae8ae7f6-1c10-41c8-8e49-2f828a0eb78f");
        public Guid Bedehi = Guid.Parse("72186d97-5a74-490d-a379-ff45948cb4a2");
        public Guid Sarmaye = Guid.Parse("e14b72ae-b29d-402c-b710-bebad6f39970");
        public Guid HesabhayeSoodoZiani = Guid.Parse("ed6566ab-12a0-46ec-b1f4-409446798b8f");
        public Guid HesabHayeEntezami = Guid.Parse("048190e8-f37b-464b-a15a-4d035195b2f4");
    }
}
