/*
 * Adds six columns to the Dbo.Acc_CashiersLog table as an EF Core migration, and removes them
 * again when it is rolled back. Up adds the columns and Down drops the same six by name, so the
 * two lists must stay in step. The DbContext attribute ties the migration to Acc_ModelContext, and
 * the Migration id places it in order among that context's migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210725072623_Make_CashierLog_As_ISync")]
    public partial class Make_CashierLog_As_ISync : Migration
    {
        /// <summary>
        /// Rows already in the table get null in the four nullable columns and 0 in DeliveryId and
        /// ServerStatus.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column type is set explicitly to "datetime"; the other columns take the
            // provider's default type for their CLR type.
            migrationBuilder.AddColumn<System.DateTime>(
                name: "DeliveryDate",
                table: "Acc_CashiersLog",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
            
            // Because this column is non-nullable, the default of 0 supplies a value for rows that
            // already exist.
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
            
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: true
            );

            // The cast makes the default a short, matching the column's CLR type.
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_CashiersLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <summary>
        /// Dropping these columns discards any data stored in them, so a rollback is not lossless.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "DeliveryDate", table: "Acc_CashiersLog", schema: "Dbo");
            migrationBuilder.DropColumn(name: "DeliveryId", table: "Acc_CashiersLog", schema: "Dbo");
            migrationBuilder.DropColumn(name: "DeliveryMessage", table: "Acc_CashiersLog", schema: "Dbo");
            migrationBuilder.DropColumn(name: "DeliveryShortMessage", table: "Acc_CashiersLog", schema: "Dbo");
            migrationBuilder.DropColumn(name: "HostRefrenced", table: "Acc_CashiersLog", schema: "Dbo");
            migrationBuilder.DropColumn(name: "ServerStatus", table: "Acc_CashiersLog", schema: "Dbo");
        }
    }
}
