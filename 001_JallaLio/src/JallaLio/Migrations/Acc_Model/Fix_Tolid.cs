/*
 * Moves the defaults of the SanadAffective and KardexAffective bit columns on Dbo.Acc_Tolid from
 * the SQL expression "1" to the value true, and back again on rollback. Up first looks up each
 * column's existing default constraint by catalog query and drops it, and only then alters the
 * columns. Both columns stay non-null throughout.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20251020070555_Fix_Tolid")]
    public partial class Fix_Tolid : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint name is read from sys.default_constraints rather than written out,
            // and the drop runs through EXEC because DROP CONSTRAINT cannot take a variable. The
            // IF guard makes this a no-op when the column has no default.
            migrationBuilder.Sql(@"DECLARE @ConstraintName NVARCHAR(200);
                                   SELECT @ConstraintName = name
                                   FROM sys.default_constraints
                                   WHERE parent_object_id = OBJECT_ID('Dbo.Acc_Tolid')
                                   AND COL_NAME(parent_object_id, parent_column_id) = 'SanadAffective';
                                   IF @ConstraintName IS NOT NULL
                                   EXEC('ALTER TABLE [Dbo].[Acc_Tolid] DROP CONSTRAINT [' + @ConstraintName + ']');");
            // This is the same lookup and drop for KardexAffective, run as its own Sql statement
            // so @ConstraintName can be declared again.
            migrationBuilder.Sql(@"DECLARE @ConstraintName NVARCHAR(200);
                                   SELECT @ConstraintName = name
                                   FROM sys.default_constraints
                                   WHERE parent_object_id = OBJECT_ID('Dbo.Acc_Tolid')
                                   AND COL_NAME(parent_object_id, parent_column_id) = 'KardexAffective';
                                   IF @ConstraintName IS NOT NULL
                                   EXEC('ALTER TABLE [Dbo].[Acc_Tolid] DROP CONSTRAINT [' + @ConstraintName + ']');");
            // The type and nullability are unchanged; only the default switches from
            // defaultValueSql "1" to defaultValue true. The old* arguments describe the prior
            // state.
            migrationBuilder.AlterColumn<bool>(
                name: "SanadAffective",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValue: true,
                oldClrType: typeof(bool),
                oldType: "bit",
                oldNullable: false,
                oldDefaultValueSql: "1");

            // This applies the same change to KardexAffective after its constraint was dropped
            // above.
            migrationBuilder.AlterColumn<bool>(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValue: true,
                oldClrType: typeof(bool),
                oldType: "bit",
                oldNullable: false,
                oldDefaultValueSql: "1");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down restores the SQL-expression default "1" and has no matching constraint-drop
            // step.
            migrationBuilder.AlterColumn<bool>(
                name: "SanadAffective",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValueSql: "1",
                oldClrType: typeof(bool),
                oldType: "bit",
                oldNullable: false,
                oldDefaultValue: true);

            // This reverts KardexAffective in the same way.
            migrationBuilder.AlterColumn<bool>(
                name: "KardexAffective",
                schema: "Dbo",
                table: "Acc_Tolid",
                type: "bit",
                nullable: false,
                defaultValueSql: "1",
                oldClrType: typeof(bool),
                oldType: "bit",
                oldNullable: false,
                oldDefaultValue: true);
        }
    }
}
