/*
 * Entity Framework Core migration that makes the TafsilGuid column of Dbo.Acc_TempBarcodePrint
 * nullable and changes its foreign key to Dbo.Acc_Tafsil.Guid from cascading delete to restricted
 * delete; Down reverses both changes. In each direction the foreign key is dropped before the
 * column is altered and added again afterwards, so the constraint never spans the change.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Metadata;
    using JallaLio.Model;

    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260415110607_Make_TafsilGuid_As_Nullable_in_TempBarcodePrint")]
    public class Make_TafsilGuid_As_Nullable_in_TempBarcodePrint : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint is removed first because it covers the column altered next; it is
            // added again at the end of Up.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_TempBarcodePrint_Acc_Tafsil_TafsilGuid",
                table: "Acc_TempBarcodePrint",
                schema: "Dbo");

            // Once nullable, a barcode row can exist with no Acc_Tafsil reference.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_TempBarcodePrint",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: false);

            // Restrict makes deleting a referenced Acc_Tafsil row fail instead of removing the
            // barcode rows that point to it.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_TempBarcodePrint_Acc_Tafsil_TafsilGuid",
                table: "Acc_TempBarcodePrint",
                column: "TafsilGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_TempBarcodePrint_Acc_Tafsil_TafsilGuid",
                table: "Acc_TempBarcodePrint",
                schema: "Dbo");

            // Any rows holding a null TafsilGuid need a value before Down runs, because the column
            // becomes non-nullable again.
            migrationBuilder.AlterColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_TempBarcodePrint",
                schema: "Dbo",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);

            // Cascade restores the earlier rule: deleting an Acc_Tafsil row also deletes its
            // barcode rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_TempBarcodePrint_Acc_Tafsil_TafsilGuid",
                table: "Acc_TempBarcodePrint",
                column: "TafsilGuid",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
