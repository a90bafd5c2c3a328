using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211104085039_Improve_Tolid_Hazine")]
    public partial class Improve_Tolid_Hazine : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");


            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo",
                nullable: true);


            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Description",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");


            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_Tolid_Formula_Hazine",
                schema: "Dbo");


            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_Tolid_Formula_Hazine",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);

        }
    }
}
