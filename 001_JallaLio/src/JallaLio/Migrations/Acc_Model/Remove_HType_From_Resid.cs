/*
 * An Entity Framework Core migration that toggles whether the GuidVahed column of Dbo.Acc_Resid
 * accepts nulls: Up makes it nullable and Down makes it required again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220108072614_Remove_HType_From_Resid")]
    public partial class Remove_HType_From_Resid : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here; the column keeps its uniqueidentifier type, so stored
            // values stay as they are.
            migrationBuilder.AlterColumn<Guid>(
                name: "GuidVahed",
                schema: "Dbo",
                table: "Acc_Resid",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Going back to NOT NULL fails if any row holds a null GuidVahed when Down runs.
            migrationBuilder.AlterColumn<Guid>(
                name: "GuidVahed",
                schema: "Dbo",
                table: "Acc_Resid",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
