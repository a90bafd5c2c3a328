/*
 * EF Core migration that makes the ParentGuid column of Dbo.Acc_ProductGroup nullable; Up relaxes
 * the column and Down restores the non-null uniqueidentifier.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211019065745_Made_Parent_Nullable_in_PrdGroup")]
    public partial class Made_Parent_Nullable_in_PrdGroup : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // After this, a product group row may store null in ParentGuid instead of a Guid.
            migrationBuilder.AlterColumn<Guid>(
                name: "ParentGuid",
                table: "Acc_ProductGroup",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting to not-null fails on SQL Server while any row still holds a null
            // ParentGuid.
            migrationBuilder.AlterColumn<Guid>(
                name: "ParentGuid",
                table: "Acc_ProductGroup",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
