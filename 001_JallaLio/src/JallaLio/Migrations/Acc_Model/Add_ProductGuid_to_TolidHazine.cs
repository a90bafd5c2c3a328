/*
 * An Entity Framework Core migration that gives each Dbo.Acc_Tolid_Hazine row two optional links,
 * one to an Acc_Moein row and one to an Acc_Tafsil row, each matched on the target's Guid column.
 * Up adds each link as a nullable column, indexes it, then adds its foreign key. Down removes the
 * same objects in the reverse order.
 */
namespace JallaLio.Migrations.Acc_Model
{
    using System;
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240514091219_Add_ProductGuid_to_TolidHazine")]
    public partial class Add_ProductGuid_to_TolidHazine : Migration
    {
        /// <summary>
        /// Both columns are nullable, so rows that already exist get null and need no default
        /// value. Each column has to exist before its index and foreign key can refer to it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                nullable: true);

            // Each foreign key column gets its own index, which supports joins and lookups from
            // either link.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Hazine_ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                column: "ProductMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_Hazine_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                column: "ProductTafsilGuid");

            // With NoAction, the database rejects deleting an Acc_Moein row while any
            // Acc_Tolid_Hazine row still points to it, instead of cascading the delete or setting
            // the link to null.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Moein_ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                column: "ProductMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Tafsil_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                column: "ProductTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// The foreign keys are dropped first, then the indexes, then the columns, because a column
        /// cannot be dropped while a constraint or index still depends on it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Moein_ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Hazine_Acc_Tafsil_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Hazine_ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_Hazine_ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            // Dropping the columns permanently discards any links stored in them.
            migrationBuilder.DropColumn(
                name: "ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropColumn(
                name: "ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");
        }
    }
}
