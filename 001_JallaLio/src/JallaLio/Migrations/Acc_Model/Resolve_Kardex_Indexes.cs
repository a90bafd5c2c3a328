/*
 * Reshapes the clustered index on the Acc_Kardex table in the Dbo schema. Up removes the Id column
 * and rebuilds the index over ProductGuid, DepotGuid, DateM, Ordinal and Guid. Down restores an
 * identity Id column and the four-column index. Each direction drops the index first, because the
 * same name is reused and a new column list needs a fresh CreateIndex.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240104065550_Resolve_Kardex_Indexes")]
    public partial class Resolve_Kardex_Indexes : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal",
                table: "Acc_Kardex",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "Acc_Kardex",
                schema: "Dbo");

            // With Guid as the last key column, rows that tie on the first four columns are
            // ordered by Guid. The index stays non-unique, so duplicate keys are still allowed.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal",
                table: "Acc_Kardex",
                columns: new[] { "ProductGuid", "DepotGuid", "DateM", "Ordinal", "Guid" },
                schema: "Dbo",
                unique: false)
                .Annotation("SqlServer:Clustered", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal",
                table: "Acc_Kardex",
                schema: "Dbo");

            // The SqlServer:Identity annotation gives seed 1 and increment 1, so the database
            // generates Id values.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "Acc_Kardex",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "Dbo")
                .Annotation("SqlServer:Identity", "1, 1");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date_Ordinal",
                table: "Acc_Kardex",
                columns: new[] { "ProductGuid", "DepotGuid", "DateM", "Ordinal" },
                schema: "Dbo",
                unique: false)
                .Annotation("SqlServer:Clustered", true);
        }
    }
}
