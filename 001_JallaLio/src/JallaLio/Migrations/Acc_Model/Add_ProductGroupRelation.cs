/*
 * Entity Framework Core migration that adds a product-to-group link table holding two required
 * Guid columns in the Dbo schema, plus an index on the group column; rolling back drops the table.
 */
#pragma warning disable CA1861 // Avoid constant arrays as arguments

namespace JallaLio.Migrations.Acc_Model
{
    using System;
    using Microsoft.EntityFrameworkCore.Migrations;
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore.Infrastructure;

    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230713061810_Add_ProductGroupRelation")]
    public partial class Add_ProductGroupRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both columns are non-nullable, so every row must name both a product and a group.
            migrationBuilder.CreateTable(
                name: "Acc_ProductGroupRelation",
                schema: "Dbo",
                columns: table => new
                {
                    ProductGuid = table.Column<Guid>(nullable: false),
                    GroupGuid = table.Column<Guid>(nullable: false)
                });

            // Indexes GroupGuid so rows can be found by group without scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ProductGroupRelation_GroupGuid",
                schema: "Dbo",
                table: "Acc_ProductGroupRelation",
                column: "GroupGuid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its index, so the index needs no separate drop step.
            migrationBuilder.DropTable(
                name: "Acc_ProductGroupRelation",
                schema: "Dbo");
        }
    }
}
