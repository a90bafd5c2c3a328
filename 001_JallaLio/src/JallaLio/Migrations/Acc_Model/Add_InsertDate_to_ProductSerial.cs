/*
 * An Entity Framework Core migration that adds a required InsertDate datetime column to
 * Dbo.Acc_PrdSerial and drops it on rollback.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250930075108_Add_InsertDate_to_ProductSerial")]
    public partial class Add_InsertDate_to_ProductSerial : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Since the column is non-nullable, the getdate() default gives existing rows, and
            // inserts that omit the value, the current server time.
            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                table: "Acc_PrdSerial",
                type: "datetime",
                nullable: false,
                defaultValueSql: "getdate()",
                schema: "Dbo"
                );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every stored insert time, so reapplying gives existing
            // rows the reapplication time.
            migrationBuilder.DropColumn(
                name: "InsertDate",
                table: "Acc_PrdSerial",
                schema: "Dbo");
        }
    }
}
