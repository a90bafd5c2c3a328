/*
 * An Entity Framework Core migration that replaces the smallint Type column of Dbo.Acc_Placement
 * with a required GroupGuid column. That column is indexed and tied by foreign key to
 * Acc_ProductGroup.Guid. Down reverses Up step by step in the opposite order, ending by restoring
 * Type.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230821111336_Fix_Hotel_Room")]
    public partial class Fix_Hotel_Room : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Type",
                table: "Acc_Placement",
                schema: "Dbo");

            // The column is not nullable, so rows already in the table are filled with this
            // default, and the foreign key below is created against those values.
            migrationBuilder.AddColumn<Guid>(
                name: "GroupGuid",
                table: "Acc_Placement",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Placement_GroupGuid",
                table: "Acc_Placement",
                column: "GroupGuid",
                schema: "Dbo");

            // With NoAction, deleting a product group that a placement still references is refused
            // rather than cascaded.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Placement_Acc_ProductGroup_GroupGuid",
                table: "Acc_Placement",
                column: "GroupGuid",
                principalTable: "Acc_ProductGroup",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key and index depend on GroupGuid, so they are removed before the column itself.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Placement_Acc_ProductGroup_GroupGuid",
                table: "Acc_Placement",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Placement_GroupGuid",
                table: "Acc_Placement",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "GroupGuid",
                table: "Acc_Placement",
                schema: "Dbo");

            migrationBuilder.AddColumn<short>(
                name: "Type",
                table: "Acc_Placement",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0,
                schema: "Dbo");
        }
    }
}
