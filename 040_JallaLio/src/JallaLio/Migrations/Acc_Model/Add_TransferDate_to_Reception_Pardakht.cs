/*
 * An EF Core migration that adds a nullable datetime column, TransferDate, to both the
 * Acc_Reception and Acc_Pardakht tables in schema Dbo. Down removes both columns again, so the two
 * methods mirror each other table for table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220316101145_Add_TransferDate_to_Reception_Pardakht")]
    public partial class Add_TransferDate_to_Reception_Pardakht : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows get NULL and no default value is
            // needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "TransferDate",
                schema: "Dbo",
                table: "Acc_Reception",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "TransferDate",
                schema: "Dbo",
                table: "Acc_Pardakht",
                type: "datetime",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any transfer dates stored since Up was applied.
            migrationBuilder.DropColumn(
                name: "TransferDate",
                schema: "Dbo",
                table: "Acc_Reception");

            migrationBuilder.DropColumn(
                name: "TransferDate",
                schema: "Dbo",
                table: "Acc_Pardakht");
        }
    }
}
