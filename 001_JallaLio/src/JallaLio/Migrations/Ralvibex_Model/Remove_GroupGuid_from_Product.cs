using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20241217075044_Remove_GroupGuid_from_Product")]
    public partial class Remove_GroupGuid_from_Product : Migration
    {
    }
}
