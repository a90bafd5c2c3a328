/*
 * Entity Framework Core migration that adds, and on rollback removes, a table in the Dbo schema
 * holding credit and debit balances alongside Guid and short index pairs named for a master and a
 * detail table. Down undoes exactly what Up creates.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220223112500_Add_TableRelationShip")]
    public partial class Add_TableRelationShip : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The decimal(18, 3) columns hold up to 15 digits before the point and 3 after. No
            // foreign keys are declared, so the Guid columns aren't checked against other tables.
            migrationBuilder.CreateTable(
                name: "Acc_TableRelationShip",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    CreditBalance = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    DebitBalance = table.Column<decimal>(type: "decimal(18, 3)", nullable: false),
                    MasterTableGuid = table.Column<Guid>(nullable: false),
                    MasterTableIndex = table.Column<short>(nullable: false),
                    DetailTableGuid = table.Column<Guid>(nullable: false),
                    DetailTableIndex = table.Column<short>(nullable: false)
                },
                constraints: table =>
                {
                    // The key is the Guid column alone, and every column is non-nullable, so each
                    // row needs all seven values.
                    table.PrimaryKey("PK_Acc_TableRelationShip", x => x.Guid);
                });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name and schema match Up, so rolling back deletes the table and all its rows.
            migrationBuilder.DropTable(
                name: "Acc_TableRelationShip",
                schema: "Dbo");
        }
    }
}
