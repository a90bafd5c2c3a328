using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240226073920_Add_DateMoaser_to_Pardakht")]
    public partial class Add_DateMoaser_to_Pardakht : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<DateTime>(
                name: "DateMoaser",
                table: "Acc_Pardakht",
                type: "datetime",
                nullable: true,
                defaultValueSql: null,
                defaultValue: null,
                schema: "Dbo");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DateMoaser",
                table: "Acc_Pardakht",
                schema: "Dbo");
        }
    }
}
