/*
 * Declares a menu with row and column counts for its layout, a title, a description and an
 * EnMenuType.
 */
using System;

namespace PacketParser.Entities.Interfaces.Global
{
    public interface IMenu:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        int RowCount{get;set;}
        int ColumnCount{get;set;}
        string Title { get; set; }
        string Description { get; set; }
        EnMenuType Type { get; set; }
    }
}
