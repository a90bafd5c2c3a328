#pragma warning disable SA1601 // Partial elements should be documented
#pragma warning disable SA1402 // File may only contain a single class
#pragma warning disable SA1649 // File name should match first type name

namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    /// <summary>
    /// Migration in order to remove column HType from the kardex.
    /// </summary>
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210720080945_Remove_HType_From_Kardex")]
    public partial class Remove_HType_From_Kardex : Migration
    {
    }
}
