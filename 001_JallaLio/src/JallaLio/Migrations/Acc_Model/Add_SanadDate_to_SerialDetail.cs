/*
 * An Entity Framework Core migration that adds a nullable datetime column, SanadDate, to the
 * Dbo.Acc_PrdSerialDetail table, and removes it again when rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250927104529_Add_SanadDate_to_SerialDetail")]
    public partial class Add_SanadDate_to_SerialDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows that already exist need no default value and are
            // left null.
            migrationBuilder.AddColumn<DateTime>(
                name: "SanadDate",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail",
                type: "datetime",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes any SanadDate values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "SanadDate",
                schema: "Dbo",
                table: "Acc_PrdSerialDetail");
        }
    }
}
