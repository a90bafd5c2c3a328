/*
 * Schema migration whose Up removes MasterUUndId from DailyCallingLog and adds an IsNull flag to
 * DailyCallingLine, while Down undoes both steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    public partial class DeleteMasterUUidFromCallingLogAndisNullAbeleInCallingLine : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "MasterUUndId",
                table: "DailyCallingLog");

            // The column is non-nullable, so the false default fills it on rows that already
            // exist.
            migrationBuilder.AddColumn<bool>(
                name: "IsNull",
                table: "DailyCallingLine",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsNull",
                table: "DailyCallingLine");

            // The column comes back nullable and empty, because the values Up dropped are not
            // restored.
            migrationBuilder.AddColumn<string>(
                name: "MasterUUndId",
                table: "DailyCallingLog",
                type: "nvarchar(max)",
                nullable: true);
        }
    }
}
