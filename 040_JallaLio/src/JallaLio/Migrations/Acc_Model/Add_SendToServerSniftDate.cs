/*
 * Adds a nullable datetime column, SendToServerDate, to the Dbo.Acc_Customer table, and Down drops
 * it again to roll the schema back.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230313125417_Add_SendToServerSniftDate")]
    public partial class Add_SendToServerSniftDate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Making the column nullable lets existing customer rows take null, so no default
            // value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "SendToServerDate",
                table: "Acc_Customer",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any dates already stored in it.
            migrationBuilder.DropColumn(
                name: "SendToServerDate",
                table: "Acc_Customer",
                schema: "Dbo");
        }
    }
}
