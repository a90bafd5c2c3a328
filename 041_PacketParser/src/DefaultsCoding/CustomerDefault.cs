/*
 * Holds one fixed customer Guid, parsed anew per instance.
 */
using System;

namespace PacketParser.DefaultsCoding
{
    public class CustomerDefault
    {
        public Guid SysCusMotafareghe = Guid.Parse("f03420e3-c24f-4ae6-b835-ee23f718f5e0");
    }
}
