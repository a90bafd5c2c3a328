/*
 * An Entity Framework Core migration that adds a nullable AreaGuid column to Dbo.Acc_Customer,
 * indexes it and links it to Dbo.Acc_VisitorArea.Guid; Down removes the same objects in reverse
 * order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220305081426_Add_AreaGuid_To_Customer")]
    public partial class Add_AreaGuid_To_Customer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing customer rows get no area and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "AreaGuid",
                table: "Acc_Customer",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_AreaGuid",
                table: "Acc_Customer",
                column: "AreaGuid",
                schema: "Dbo");

            // NoAction means deleting a visitor area that customers still reference is rejected by
            // the database rather than cascading or clearing their AreaGuid.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Customer_Acc_VisitorArea_AreaGuid",
                table: "Acc_Customer",
                column: "AreaGuid",
                principalTable: "Acc_VisitorArea",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because the column cannot be removed while a foreign
            // key still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Customer_Acc_VisitorArea_AreaGuid",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_AreaGuid",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AreaGuid",
                table: "Acc_Customer",
                schema: "Dbo");
        }
    }
}
