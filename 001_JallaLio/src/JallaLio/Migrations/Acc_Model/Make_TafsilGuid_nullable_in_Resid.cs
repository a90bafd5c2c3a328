/*
 * EF Core migration that switches the TafsilGuid column of Dbo.Acc_Resid between nullable and
 * required; Up lets it hold NULL and Down makes it NOT NULL again.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220108070818_Make_TafsilGuid_nullable_in_Resid")]
    public partial class Make_TafsilGuid_nullable_in_Resid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No store type is passed here, so the provider maps it from the Guid CLR type, and
            // existing values are kept.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_Resid",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any rows left with NULL in TafsilGuid must be given a value first, or making the
            // column NOT NULL fails.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                schema: "Dbo",
                table: "Acc_Resid",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
