/*
 * Entity Framework Core migration that makes the VahedGuid column of Dbo.Acc_DepEnteghalDet accept
 * nulls when applied, and makes it required again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20211013113924_Turn_VGuid_To_Nullable_in_DepEnteghalDet")]
    public partial class Turn_VGuid_To_Nullable_in_DepEnteghalDet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here; the old CLR type and the uniqueidentifier store type
            // describe the column's prior state so the provider can build the alter statement.
            migrationBuilder.AlterColumn<Guid>(
                name: "VahedGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghalDet",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Turning the column back to NOT NULL needs every row to hold a value, so any rows
            // left null must be filled first or the database rejects the change.
            migrationBuilder.AlterColumn<Guid>(
                name: "VahedGuid",
                schema: "Dbo",
                table: "Acc_DepEnteghalDet",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
