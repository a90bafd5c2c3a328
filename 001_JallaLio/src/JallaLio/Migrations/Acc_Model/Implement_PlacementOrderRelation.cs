/*
 * Entity Framework Core migration that creates a two-column table pairing an order GUID with a
 * related order GUID, indexed on OrderGuid; Down reverses it by dropping the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContextAttribute(typeof(Acc_ModelContext))]
    [Migration("20240828112040_Implement_PlacementOrderRelation")]
    public partial class Implement_PlacementOrderRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable, and no key or foreign key is declared, so the same
            // pair can be stored more than once.
            migrationBuilder.CreateTable(
                name: "Acc_PlacementOrderRelation",
                schema: "Dbo",
                columns: table => new
                {
                    OrderGuid = table.Column<Guid>(nullable: false),
                    OrderRelationOrderGuid = table.Column<Guid>(nullable: false)
                });

            // Only OrderGuid is indexed, which serves lookups by the owning order.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_PlacementOrderRelation_OrderGuid",
                schema: "Dbo",
                table: "Acc_PlacementOrderRelation",
                column: "OrderGuid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its index, so no separate DropIndex is needed.
            migrationBuilder.DropTable(
                name: "Acc_PlacementOrderRelation",
                schema: "Dbo");
        }
    }
}
