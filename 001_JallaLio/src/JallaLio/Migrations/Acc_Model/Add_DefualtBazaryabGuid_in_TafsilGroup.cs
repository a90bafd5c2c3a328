/*
 * Entity Framework Core applies this schema change to the Dbo schema. Up adds a nullable text
 * column to Acc_TafsilGroup, then links Acc_CustomerGroup.MoeinDefaultGuid to Acc_Moein.Guid with
 * an index and a foreign key. Down undoes the same three steps in reverse order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210928065117_Add_DefualtBazaryabGuid_in_TafsilGroup")]
    public partial class Add_DefualtBazaryabGuid_in_TafsilGroup : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing Acc_TafsilGroup rows stay valid without a
            // default value.
            migrationBuilder.AddColumn<string>(
                name: "BazaryabDefaultGuidData",
                schema: "Dbo",
                table: "Acc_TafsilGroup",
                nullable: true);

            // The index covers the column that the foreign key added below uses.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CustomerGroup_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup",
                column: "MoeinDefaultGuid");

            // NoAction means the database rejects deleting or re-keying an Acc_Moein row while a
            // customer group still references it, rather than cascading the change.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CustomerGroup_Acc_Moein_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup",
                column: "MoeinDefaultGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped before its index and the column, mirroring Up in reverse.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CustomerGroup_Acc_Moein_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CustomerGroup_MoeinDefaultGuid",
                schema: "Dbo",
                table: "Acc_CustomerGroup");

            migrationBuilder.DropColumn(
                name: "BazaryabDefaultGuidData",
                schema: "Dbo",
                table: "Acc_TafsilGroup");
        }
    }
}
