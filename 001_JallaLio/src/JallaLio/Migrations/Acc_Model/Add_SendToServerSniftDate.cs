/*
 * Entity Framework Core migration that adds a nullable datetime column, SendToServerDate, to the
 * Dbo.Acc_Customer table and removes it again when rolled back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230313125417_Add_SendToServerSniftDate")]
    public partial class Add_SendToServerSniftDate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, existing customer rows take NULL, so no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "SendToServerDate",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "datetime",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This mirrors Up, and any dates stored in the column are lost.
            migrationBuilder.DropColumn(
                name: "SendToServerDate",
                schema: "Dbo",
                table: "Acc_Customer");
        }
    }
}
