/*
 * Rebuilds the smallint System column on Acc_Tolid and fills it from related orders. Up removes
 * any existing column, adds it as non-null with default 0, then sets rows with a matching
 * Acc_Order Guid to 9 and the rest to 2. Down removes the column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20260125091352_Add_System_to_Tolid")]
    public partial class Add_System_to_Tolid : Migration
    {

        protected override void Up(MigrationBuilder migrationBuilder)
        {


            // SQL Server will not drop a column while a default constraint is bound to it, so that
            // constraint's name is looked up and dropped first; both steps are guarded, so this
            // works whether or not the column exists.
            migrationBuilder.Sql(@"DECLARE @ConstraintName NVARCHAR(255);

SELECT @ConstraintName = dc.name
FROM sys.default_constraints dc
JOIN sys.columns c ON dc.parent_object_id = c.object_id AND dc.parent_column_id = c.column_id
WHERE OBJECT_NAME(dc.parent_object_id) = 'Acc_Tolid'
AND c.name = 'System';

IF @ConstraintName IS NOT NULL
BEGIN
    DECLARE @SQL NVARCHAR(MAX);
    SET @SQL = 'ALTER TABLE Acc_Tolid DROP CONSTRAINT ' + QUOTENAME(@ConstraintName);
    EXEC sp_executesql @SQL;
END

IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Acc_Tolid' AND COLUMN_NAME = 'System')
    ALTER TABLE Acc_Tolid
    DROP COLUMN System;");

            migrationBuilder.AddColumn<short>(
                name: "System",
                table: "Acc_Tolid",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.Sql("update Acc_Tolid set [System]=9 from Acc_Tolid inner join Acc_Order on Acc_Order.Guid=acC_tolid.Guid");
            // Only rows the join skipped still hold 0, so a Tolid row without a matching order
            // ends at 2.
            migrationBuilder.Sql("update Acc_Tolid set [System]=2 where [System]=0");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any column and values that existed before Up are not restored.
            migrationBuilder.DropColumn(name: "System", table: "Acc_Tolid", schema: "Dbo");

        }

    }
}
