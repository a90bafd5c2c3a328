using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230107060442_Add_WageGuid_to_PardakhtBank")]
    public partial class Add_WageGuid_to_PardakhtBank : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "IsTemp",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Acc_Sanad",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "DateM",
                table: "Acc_PardakhtNaghd",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValue: new DateTime(1990, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));



            migrationBuilder.Sql("Update Acc_PardakhtNaghd set DateM=Acc_Pardakht.Date From Acc_PardakhtNaghd inner join Acc_Pardakht on Acc_Pardakht.Guid=Acc_PardakhtNaghd.MasterGuid");


            migrationBuilder.AddColumn<Guid>(
                name: "WageGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "WageMoeinGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "WageTafsilGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MetaData",
                table: "Acc_Order",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtBank_WageMoeinGuid",
                table: "Acc_PardakhtBank",
                column: "WageMoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_PardakhtBank_WageTafsilGuid",
                table: "Acc_PardakhtBank",
                column: "WageTafsilGuid",
                schema: "Dbo");

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtBank_Acc_Moein_WageMoeinGuid",
                table: "Acc_PardakhtBank",
                column: "WageMoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_PardakhtBank_Acc_Tafsil_WageTafsilGuid",
                table: "Acc_PardakhtBank",
                column: "WageTafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtBank_Acc_Moein_WageMoeinGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_PardakhtBank_Acc_Tafsil_WageTafsilGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtBank_WageMoeinGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_PardakhtBank_WageTafsilGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "IsTemp",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Acc_Sanad",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DateM",
                table: "Acc_PardakhtNaghd",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "WageGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "WageMoeinGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "WageTafsilGuid",
                table: "Acc_PardakhtBank",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MetaData",
                table: "Acc_Order",
                schema: "Dbo");
        }
    }
}
