/*
 * An EF Core migration that adds a required small-integer "Source" column to the Dbo.Acc_Sanad
 * table, and Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220410121717_Add_SanadType_To_Sanad")]
    public partial class Add_SanadType_To_Sanad : Migration
    {

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, the default of 0 gives every existing row a
            // value when the column is added.
            migrationBuilder.AddColumn<Int16>(
                name: "Source",
                schema: "Dbo",
                table: "Acc_Sanad",
                nullable: false,
                defaultValue: (short)0);


        }


        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any Source values stored since Up ran.
            migrationBuilder.DropColumn(
            name: "Source",
            schema: "Dbo",
            table: "Acc_Sanad");
        }
    }
}
