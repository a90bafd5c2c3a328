using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Ralvibex_ModelContext))]
    [Migration("20240828112040_Implement_PlacementOrderRelation")]
    public partial class Implement_PlacementOrderRelation : Migration
    {
    }
}
