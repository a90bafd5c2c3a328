/*
 * Schema migration that adds two non-null integer counters to acc.Reception and two nullable
 * columns, a GUID and a datetime2, to acc.Image. Down drops the same four columns again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230813080013_Add_ReceptionGuid_to_Resid")]
    public partial class Add_ReceptionGuid_to_Resid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing Reception rows need a value; they all get 0
            // rather than a count of their images.
            migrationBuilder.AddColumn<int>(
                name: "ImageCount",
                schema: "acc",
                table: "Reception",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // This also defaults to 0 on existing rows; nothing in this migration fills it from
            // the Image table.
            migrationBuilder.AddColumn<int>(
                name: "NotDeletedImageCount",
                schema: "acc",
                table: "Reception",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Being nullable, this column leaves existing Image rows at null and needs no default.
            migrationBuilder.AddColumn<Guid>(
                name: "ResidGuid",
                schema: "acc",
                table: "Image",
                type: "uniqueidentifier",
                nullable: true);

            // Existing images get null here.
            migrationBuilder.AddColumn<DateTime>(
                name: "UploadTime",
                schema: "acc",
                table: "Image",
                type: "datetime2",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards its stored values, so a later Up restarts the counters at
            // 0.
            migrationBuilder.DropColumn(
                name: "ImageCount",
                schema: "acc",
                table: "Reception");

            migrationBuilder.DropColumn(
                name: "NotDeletedImageCount",
                schema: "acc",
                table: "Reception");

            migrationBuilder.DropColumn(
                name: "ResidGuid",
                schema: "acc",
                table: "Image");

            migrationBuilder.DropColumn(
                name: "UploadTime",
                schema: "acc",
                table: "Image");
        }
    }
}
