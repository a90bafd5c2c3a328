/*
 * Schema migration that adds a required short Type column to Acc_PrdAnbarGardani and a required
 * bool Status column to Acc_LastPrice, setting Type to 2 on every row already present; Down drops
 * both columns.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230329063009_Add_Type_to_AnbarGardani")]
    public partial class Add_Type_to_AnbarGardani : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows first receive the default 0, since a non-null column needs a value for
            // them.
            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // Must follow the AddColumn so the column exists; new inserts still default to 0, not
            // 2.
            migrationBuilder.Sql("Update Acc_PrdAnbarGardani Set Type=2");

            // Existing Acc_LastPrice rows are filled with false.
            migrationBuilder.AddColumn<bool>(
                name: "Status",
                table: "Acc_LastPrice",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any Type values written after Up are lost, and reapplying Up resets every row to 2.
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_PrdAnbarGardani",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "Acc_LastPrice",
                schema: "Dbo");
        }
    }
}
