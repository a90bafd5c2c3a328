/*
 * Entity Framework Core migration that adds a required Guid column, DetailGuid, to the
 * Dbo.Acc_GardeshTafsil table, and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(global::JallaLio.Model.Acc_ModelContext))]
    [Migration("20210809114546_Add_DetailGuid_To_GardeshTafsil")]  
    public partial class Add_DetailGuid_To_GardeshTafsil : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows already in the table get the given default
            // value.
            migrationBuilder.AddColumn<Guid>(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_GardeshTafsil",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every value stored in it, and reapplying Up does not bring
            // them back.
            migrationBuilder.DropColumn(
                name: "DetailGuid",
                schema: "Dbo",
                table: "Acc_GardeshTafsil");
        }
    }
}
