using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211106063857_Add_Sku_Slug_To_Product")]
    public partial class Add_Sku_Slug_To_Product : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "MahsolMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "MahsolTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "MavadMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "MavadTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Sku",
                schema: "Dbo",
                table: "Acc_Product",
                maxLength: 100,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Slug",
                schema: "Dbo",
                table: "Acc_Product",
                maxLength: 100,
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MahsolMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MahsolMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MahsolTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MahsolTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MavadMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MavadMoeinGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Tolid_MavadTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MavadTafsilGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_Sku",
                schema: "Dbo",
                table: "Acc_Product",
                column: "Sku",
                unique: true,
                filter: "[Sku] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Product_Slug",
                schema: "Dbo",
                table: "Acc_Product",
                column: "Slug",
                unique: true,
                filter: "[Slug] IS NOT NULL");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MahsolMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MahsolMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MahsolTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MahsolTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MavadMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MavadMoeinGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Moein",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MavadTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid",
                column: "MavadTafsilGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MahsolMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MahsolTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Moein_MavadMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Tolid_Acc_Tafsil_MavadTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MahsolMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MahsolTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MavadMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Tolid_MavadTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_Sku",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Product_Slug",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "MahsolMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "MahsolTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "MavadMoeinGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "MavadTafsilGuid",
                schema: "Dbo",
                table: "Acc_Tolid");

            migrationBuilder.DropColumn(
                name: "Sku",
                schema: "Dbo",
                table: "Acc_Product");

            migrationBuilder.DropColumn(
                name: "Slug",
                schema: "Dbo",
                table: "Acc_Product");
        }
    }
}
