/*
 * Declares a header record with an int No, a UserGuid, description and name strings, and the DateM
 * and ModifiedM times.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IDepEnteghal : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid UserGuid { get; set; }
        int No { get; set; }
        string Description { get; set; }
        DateTime DateM { get; set; }
        /// <summary>
        /// ModifiedM is a separate property from the Modified property that IHasModified adds.
        /// </summary>
        DateTime ModifiedM { get; set; }
        string MashinNo { get; set; }
        string GirandeName { get; set; }
        string RanandehName { get; set; }
    }

}
