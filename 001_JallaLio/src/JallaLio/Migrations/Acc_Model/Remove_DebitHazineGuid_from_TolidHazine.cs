/*
 * Entity Framework Core migration that removes the ProductMoeinGuid and ProductTafsilGuid columns
 * from Dbo.Acc_Tolid_Hazine, along with their indexes and the foreign keys that link them to
 * Acc_Moein and Acc_Tafsil. Up takes these pieces down in dependency order, and Down rebuilds them
 * in the reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240516055756_Remove_DebitHazineGuid_from_TolidHazine")]
    public partial class Remove_DebitHazineGuid_from_TolidHazine : Migration
    {
        /// <summary>
        /// Runs when the migration is applied. Each foreign key is dropped before its index and
        /// column because the database will not drop a column that a constraint or index still
        /// references.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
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

            // Dropping the columns discards any Guids stored in them. Down recreates the columns
            // empty, so reverting cannot restore those values.
            migrationBuilder.DropColumn(
                name: "ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");

            migrationBuilder.DropColumn(
                name: "ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine");
        }

        /// <summary>
        /// Reverts Up by mirroring it: columns come back first, then indexes, then foreign keys,
        /// since each step needs the one before it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both columns return as nullable, so existing rows get null and the foreign keys
            // added below still hold for them.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ProductTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid_Hazine",
                type: "uniqueidentifier",
                nullable: true);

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

            // With NoAction, deleting an Acc_Moein row that a hazine row still points to is
            // rejected rather than cascaded or set to null.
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
    }
}
