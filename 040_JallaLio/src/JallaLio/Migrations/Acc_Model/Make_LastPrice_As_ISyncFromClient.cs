/*
 * An Entity Framework Core migration that adds seven columns to the Acc_LastPrice table in the Dbo
 * schema and removes them again on rollback. Up adds the columns and Down drops the same names, so
 * any column added to one list must also be handled in the other.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210522062553_Make_LastPrice_As_ISyncFromClient")]
    public partial class Make_LastPrice_As_ISyncFromClient : Migration
    {
        /// <summary>
        /// Rows already in the table get the defaultValue given for each non-nullable column, and
        /// NULL for each nullable one.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The SQL type is pinned to datetime here; the other columns take the provider's
            // default mapping for their CLR type.
            migrationBuilder.AddColumn<System.DateTime>(name: "DeliveryDate", table: "Acc_LastPrice", type: "datetime", schema: "Dbo", nullable: true);

            // The default of 0 lets the column be added as NOT NULL even when the table already
            // holds rows.
            migrationBuilder.AddColumn<int>(name: "DeliveryId", table: "Acc_LastPrice", schema: "Dbo", nullable: false, defaultValue: 0);

            migrationBuilder.AddColumn<string>(name: "DeliveryMessage", table: "Acc_LastPrice", schema: "Dbo", nullable: true);

            migrationBuilder.AddColumn<string>(name: "DeliveryShortMessage", table: "Acc_LastPrice", schema: "Dbo", nullable: true);

            migrationBuilder.AddColumn<System.Guid>(name: "Guid", table: "Acc_LastPrice", schema: "Dbo", nullable: false, defaultValue: new System.Guid("00000000-0000-0000-0000-000000000000"));

            // The column name is spelled as given and must match the model's mapping exactly.
            migrationBuilder.AddColumn<string>(name: "HostRefrenced", table: "Acc_LastPrice", schema: "Dbo", nullable: true);

            migrationBuilder.AddColumn<short>(name: "ServerStatus", table: "Acc_LastPrice", schema: "Dbo", nullable: false, defaultValue: (short)0);
        }

        /// <summary>
        /// Dropping the columns discards any values stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "DeliveryDate", table: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropColumn(name: "DeliveryId", table: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropColumn(name: "DeliveryMessage", table: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropColumn(name: "DeliveryShortMessage", table: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropColumn(name: "Guid", table: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropColumn(name: "HostRefrenced", table: "Acc_LastPrice", schema: "Dbo");

            migrationBuilder.DropColumn(name: "ServerStatus", table: "Acc_LastPrice", schema: "Dbo");
        }
    }
}
