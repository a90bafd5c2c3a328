/*
 * An Entity Framework Core migration that switches the PrdGuid column of Dbo.Acc_Resid between
 * required and optional: Up lets it hold nulls, and Down makes it required again.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220108065424_Make_PrdGuid_nullable_in_Resid")]
    public partial class Make_PrdGuid_nullable_in_Resid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here, and the column stays a uniqueidentifier holding Guid
            // values.
            migrationBuilder.AlterColumn<Guid>(
                name: "PrdGuid",
                table: "Acc_Resid",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down makes the column required again, and no default value is given for rows whose
            // PrdGuid is null.
            migrationBuilder.AlterColumn<Guid>(
                name: "PrdGuid",
                table: "Acc_Resid",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
