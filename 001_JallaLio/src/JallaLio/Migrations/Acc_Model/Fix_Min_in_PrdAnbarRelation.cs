/*
 * Alters the Acc_PrdAnbarRelation table so that its Min and Max columns accept null, and then
 * rewrites stored zeros as null. The same zero-to-null rule is applied to BankRealAccount in two
 * other tables. Down reverts only the nullability of Min and Max.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260504103835_Fix_Min_in_PrdAnbarRelation")]
    public partial class Fix_Min_in_PrdAnbarRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here, since the type stays decimal(18, 3), so existing
            // values are kept as they are.
            migrationBuilder.AlterColumn<decimal>(
                name: "Min",
                table: "Acc_PrdAnbarRelation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)");

            migrationBuilder.AlterColumn<decimal>(
                name: "Max",
                table: "Acc_PrdAnbarRelation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)");
            
            // These updates run after both AlterColumn calls so that Min and Max can hold null.
            // Zero means no value, so a row with Min=0 and Max=50 ends with Min=null and Max=50.
            migrationBuilder.Sql("update Acc_PrdAnbarRelation set Min=null where Min=0");
            migrationBuilder.Sql("update Acc_PrdAnbarRelation set Max=null where Max=0");
            // BankRealAccount gets the same rule, but this migration does not alter those columns.
            migrationBuilder.Sql("update Acc_ReceptionHavale set BankRealAccount=null where BankRealAccount=0");
            migrationBuilder.Sql("update Acc_PardakhtBank set BankRealAccount=null where BankRealAccount=0");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nulls written by Up are not turned back into zeros here.
            migrationBuilder.AlterColumn<decimal>(
                name: "Min",
                table: "Acc_PrdAnbarRelation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true);

            migrationBuilder.AlterColumn<decimal>(
                name: "Max",
                table: "Acc_PrdAnbarRelation",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18, 3)",
                oldNullable: true);
        }
    }
}
