/*
 * Entity Framework Core migration that removes the 500-character limit from the nullable RowDesc
 * and Description text columns of Dbo.Acc_ViewSanadDetail in Up and restores it in Down. Up and
 * Down alter the same two columns in the same order, and nullability stays true throughout.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220623051211_Increase_Description_Length_in_ViewSanadDetail")]
    public partial class Increase_Description_Length_in_ViewSanadDetail : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // With no type or maxLength given, the provider picks its default unbounded string
            // column type. The old* arguments describe the nvarchar(500) shape being replaced.
            migrationBuilder.AlterColumn<string>(
                name: "RowDesc",
                table: "Acc_ViewSanadDetail",
                nullable: true,
                schema: "Dbo",
                oldClrType: typeof(string),
                oldType: "nvarchar(500)",
                oldMaxLength: 500,
                oldNullable: true);

            // Description gets the same widening as RowDesc, so both text fields keep one length
            // rule.
            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Acc_ViewSanadDetail",
                nullable: true,
                schema: "Dbo",
                oldClrType: typeof(string),
                oldType: "nvarchar(500)",
                oldMaxLength: 500,
                oldNullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The explicit nvarchar(500) and maxLength 500 bring back exactly the shape that Up
            // recorded as the old column.
            migrationBuilder.AlterColumn<string>(
                name: "RowDesc",
                table: "Acc_ViewSanadDetail",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true,
                schema: "Dbo",
                oldClrType: typeof(string),
                oldNullable: true);

            // Description returns to the same 500-character limit as RowDesc.
            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Acc_ViewSanadDetail",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true,
                schema: "Dbo",
                oldClrType: typeof(string),
                oldNullable: true);
        }
    }
}
