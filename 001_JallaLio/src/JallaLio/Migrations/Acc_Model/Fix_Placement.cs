/*
 * Entity Framework Core migration that makes the MasterGuid and GroupGuid columns of the
 * Dbo.Acc_Placement table nullable, with Down restoring both to required uniqueidentifier columns.
 * Each method changes the two columns independently, in the same order.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240826092016_Fix_Placement")]
    public partial class Fix_Placement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here; the column keeps its Guid CLR type, so existing
            // values stay as they are.
            migrationBuilder.AlterColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Placement",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.AlterColumn<Guid>(
                name: "GroupGuid",
                table: "Acc_Placement",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Making the column NOT NULL again on SQL Server fails if any row has stored a null
            // since Up ran, so such rows need a value first.
            migrationBuilder.AlterColumn<Guid>(
                name: "MasterGuid",
                table: "Acc_Placement",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);

            // Same rollback rule as MasterGuid applies to GroupGuid.
            migrationBuilder.AlterColumn<Guid>(
                name: "GroupGuid",
                table: "Acc_Placement",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
