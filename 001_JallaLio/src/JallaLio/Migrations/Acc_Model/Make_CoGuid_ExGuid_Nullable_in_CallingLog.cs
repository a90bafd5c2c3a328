/*
 * Makes the ExGuid and CoGuid columns of the Dbo.Acc_CallingLog table accept nulls, and turns both
 * back to required uniqueidentifier columns on rollback. The DbContext attribute binds the
 * migration to Acc_ModelContext, and the numeric prefix of its migration ID places it in order
 * among that context's migrations.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210424071652_Make_CoGuid_ExGuid_Nullable_in_CallingLog")]
    public partial class Make_CoGuid_ExGuid_Nullable_in_CallingLog : Migration
    {
        /// <summary>
        /// Up changes only nullability; existing values stay as they are.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<Guid>(
                name: "ExGuid",
                table: "Acc_CallingLog",
                schema: "Dbo",
                nullable: true,
                defaultValue: null,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            migrationBuilder.AlterColumn<Guid>(
                name: "CoGuid",
                table: "Acc_CallingLog",
                schema: "Dbo",
                nullable: true,
                defaultValue: null,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");
        }

        /// <summary>
        /// Down runs the two changes of Up in the same order, with nullable set back to false and
        /// the type named explicitly.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any row already holding null in ExGuid or CoGuid must get a value first, because SQL
            // Server refuses NOT NULL on a column that still contains nulls.
            migrationBuilder.AlterColumn<Guid>(
                name: "ExGuid",
                table: "Acc_CallingLog",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true,
                oldDefaultValue: null);

            migrationBuilder.AlterColumn<Guid>(
                name: "CoGuid",
                table: "Acc_CallingLog",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true,
                oldDefaultValue: null);
        }
    }
}
