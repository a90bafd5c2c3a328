/*
 * Extends the Acc_ReceptionHavale table in the Dbo schema with wage data and links part of that
 * data to the Acc_Moein and Acc_Tafsil tables. Up adds four columns, indexes the two link columns
 * and adds foreign keys to each table's Guid column. Down removes the same objects in reverse
 * dependency order: foreign keys, then indexes, then columns. The DbContext and Migration
 * attributes bind this step to Acc_ModelContext and give its name in the migration history.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230627133040_Add_Wage_to_Reception")]
    /// <inheritdoc />
    public partial class Add_Wage_to_Reception : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // WageGuid is nullable and, unlike the other two Guid columns, gets no index or
            // foreign key here, so any value is accepted.
            migrationBuilder.AddColumn<Guid>(
                name: "WageGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            // Nullable so rows that already exist keep null and need no Acc_Moein row to satisfy
            // the foreign key added below.
            migrationBuilder.AddColumn<Guid>(
                name: "WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            // The column is non-nullable, so defaultValue 0m fills it on existing rows. Otherwise
            // adding it to a table with data would fail.
            migrationBuilder.AddColumn<decimal>(
                name: "WagePrice",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                type: "decimal(18, 3)",
                nullable: false,
                defaultValue: 0m);

            // Nullable for the same reason as WageMoeinGuid, since it is tied to Acc_Tafsil below.
            migrationBuilder.AddColumn<Guid>(
                name: "WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                nullable: true);

            // Indexes the Moein link column so lookups and joins through the foreign key on it
            // avoid full table scans.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionHavale_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_ReceptionHavale_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageTafsilGuid");

            // Every non-null WageMoeinGuid must match an existing Acc_Moein.Guid. Null values are
            // not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Moein_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid");

            // Applies the same rule to WageTafsilGuid against Acc_Tafsil.Guid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Tafsil_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale",
                column: "WageTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first because the indexes and columns below cannot be
            // removed while a constraint still depends on them.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Moein_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_ReceptionHavale_Acc_Tafsil_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            // Indexes go before their columns for the same dependency reason.
            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionHavale_WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropIndex(
                name: "IX_Acc_ReceptionHavale_WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            // Dropping the columns discards any wage data stored in them. Running Up again brings
            // WagePrice back as 0 and the Guid columns as null.
            migrationBuilder.DropColumn(
                name: "WageGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "WageMoeinGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "WagePrice",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");

            migrationBuilder.DropColumn(
                name: "WageTafsilGuid",
                schema: "Dbo",
                table: "Acc_ReceptionHavale");
        }
    }
}
