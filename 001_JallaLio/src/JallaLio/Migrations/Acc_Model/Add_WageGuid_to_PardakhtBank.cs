/*
 * An EF Core migration that adds an IsTemp flag and a MetaData text column to Acc_Sanad, a
 * MetaData column to Acc_Order, a DateM date to Acc_PardakhtNaghd, and three nullable Guid columns
 * to Acc_PardakhtBank. DateM is filled from the linked Acc_Pardakht row. Two of the Guid columns
 * are indexed and tied by foreign keys to Acc_Moein and Acc_Tafsil. Down undoes every step of Up,
 * dropping constraints and indexes before the columns they rely on. The Migration attribute's id
 * places it in order among the context's other migrations.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore.Infrastructure;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230107060442_Add_WageGuid_to_PardakhtBank")]
    public partial class Add_WageGuid_to_PardakhtBank : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // IsTemp is non-nullable, so the false default is what existing Acc_Sanad rows receive
            // when the column is added.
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

            // DateM is non-nullable, so every existing row first gets the 1990-01-01 default,
            // which the SQL step below then overwrites where it can.
            migrationBuilder.AddColumn<DateTime>(
                name: "DateM",
                table: "Acc_PardakhtNaghd",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValue: new DateTime(1990, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified));

            // This must run after DateM is added. Each cash row takes the Date of the Acc_Pardakht
            // row whose Guid equals its MasterGuid. Because the join is inner, a row with no
            // matching parent keeps the 1990-01-01 default.
            migrationBuilder.Sql("Update Acc_PardakhtNaghd set DateM=Acc_Pardakht.Date From Acc_PardakhtNaghd inner join Acc_Pardakht on Acc_Pardakht.Guid=Acc_PardakhtNaghd.MasterGuid");

            // WageGuid is nullable, so existing bank rows hold null. Unlike the two columns after
            // it, it gets no index or foreign key in this migration.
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

            // Each index covers one of the two columns that the foreign keys below constrain.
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

            // With NoAction, the database rejects deleting an Acc_Moein row while any bank row's
            // WageMoeinGuid still points to it. It neither cascades nor sets the column to null.
            // The Acc_Tafsil key below behaves the same way.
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

        /// <summary>
        /// Drops run in this order because a column cannot be removed while a foreign key or index
        /// still depends on it. Dropping DateM, IsTemp and both MetaData columns discards whatever
        /// data they held, including the dates copied in Up.
        /// </summary>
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
