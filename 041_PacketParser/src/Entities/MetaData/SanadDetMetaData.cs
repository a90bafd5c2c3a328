/*
 * Empty type; its only members come from Serializable<SanadDetMetaData>.
 */
using System;

namespace PacketParser.Entities.MetaData
{
    public class SanadDetMetaData : Serializable<SanadDetMetaData>
    {
    }
}
