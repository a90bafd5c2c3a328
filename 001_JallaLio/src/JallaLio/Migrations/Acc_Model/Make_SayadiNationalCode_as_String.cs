/*
 * Converts a national-code column on four tables in the Dbo schema from bigint to a nullable
 * string of at most 100 characters, and converts it back to bigint on rollback. Up and Down alter
 * the same four columns in the same order, so each change in one has a mirror in the other.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20240128063023_Make_SayadiNationalCode_as_String")]
    public partial class Make_SayadiNationalCode_as_String : Migration
    {
        /// <summary>
        /// No oldNullable is given, so the old bigint columns are taken as non-nullable. Each new
        /// string column allows null, and any existing number fits in 100 characters.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This table's column is spelled with an underscore, unlike the other three tables, so
            // the name must match it exactly.
            migrationBuilder.AlterColumn<string>(
                name: "Sayadi_NationalCode",
                table: "Acc_ViewCheckM",
                maxLength: 100,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "bigint");

            migrationBuilder.AlterColumn<string>(
                name: "SayadiNationalCode",
                table: "Acc_ReceptionCheck",
                maxLength: 100,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "bigint");

            migrationBuilder.AlterColumn<string>(
                name: "SayadiNationalCode",
                table: "Acc_PardakhtCheckSh",
                maxLength: 100,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "bigint");

            migrationBuilder.AlterColumn<string>(
                name: "SayadiNationalCode",
                table: "Acc_PardakhtCheckM",
                maxLength: 100,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "bigint");
        }

        /// <summary>
        /// Reverses Up. Each column goes back to a non-nullable bigint, so rollback needs every
        /// stored value to be a whole number in bigint range and none to be null, or the type
        /// change fails.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<long>(
                name: "Sayadi_NationalCode",
                table: "Acc_ViewCheckM",
                type: "bigint",
                schema: "Dbo",
                oldClrType: typeof(string),
                oldMaxLength: 100,
                oldNullable: true);

            migrationBuilder.AlterColumn<long>(
                name: "SayadiNationalCode",
                table: "Acc_ReceptionCheck",
                type: "bigint",
                schema: "Dbo",
                oldClrType: typeof(string),
                oldMaxLength: 100,
                oldNullable: true);

            migrationBuilder.AlterColumn<long>(
                name: "SayadiNationalCode",
                table: "Acc_PardakhtCheckSh",
                type: "bigint",
                schema: "Dbo",
                oldClrType: typeof(string),
                oldMaxLength: 100,
                oldNullable: true);

            // This is the last of the four reversions. Keep this list in step with Up when adding
            // or removing a column.
            migrationBuilder.AlterColumn<long>(
                name: "SayadiNationalCode",
                table: "Acc_PardakhtCheckM",
                type: "bigint",
                schema: "Dbo",
                oldClrType: typeof(string),
                oldMaxLength: 100,
                oldNullable: true);
        }
    }
}
