/*
 * An Entity Framework Core migration that extends the Dbo.Acc_Cashier table with seven delivery,
 * status, host and setting columns in Up and removes the same seven in Down. The DbContext
 * attribute ties it to Acc_ModelContext, and the Migration attribute's id sets its place in the
 * migration sequence.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20210520111000_Make_Cashier_As_ISyncFromClientToServer")]
    public partial class Make_Cashier_As_ISyncFromClientToServer : Migration
    {
        /// <summary>
        /// Five of the added columns allow null, so existing rows simply hold null there; only
        /// DeliveryId and ServerStatus are non-nullable and so carry default values.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
                // The explicit store type fixes this column as datetime; the other columns take
                // the provider's default mapping for their CLR type.
                migrationBuilder.AddColumn<System.DateTime>(
                    name: "DeliveryDate",
                    table: "Acc_Cashier",
                    type: "datetime",
                    schema: "Dbo",
                    nullable: true);

                // Existing rows receive 0 here, because a NOT NULL column without a default cannot
                // be added to a table that already has rows.
                migrationBuilder.AddColumn<int>(
                    name: "DeliveryId",
                    table: "Acc_Cashier",
                    schema: "Dbo",
                    nullable: false,
                    defaultValue: 0);

                migrationBuilder.AddColumn<string>(
                    name: "DeliveryMessage",
                    table: "Acc_Cashier",
                    schema: "Dbo",
                    nullable: true);

                migrationBuilder.AddColumn<string>(
                    name: "DeliveryShortMessage",
                    table: "Acc_Cashier",
                    schema: "Dbo",
                    nullable: true);

                migrationBuilder.AddColumn<string>(
                    name: "HostRefrenced",
                    table: "Acc_Cashier",
                    schema: "Dbo",
                    nullable: true);

                // The (short) cast makes the default value match the column's short type; existing
                // rows get 0.
                migrationBuilder.AddColumn<short>(
                    name: "ServerStatus",
                    table: "Acc_Cashier",
                    schema: "Dbo",
                    nullable: false,
                    defaultValue: (short)0);

                migrationBuilder.AddColumn<string>(
                    name: "Setting",
                    table: "Acc_Cashier",
                    schema: "Dbo",
                    nullable: true);

        }

        /// <summary>
        /// Down drops exactly the seven columns Up adds, and any data stored in them is lost on
        /// rollback.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_Cashier",
                schema: "Dbo");

            // When a column is added to Up, a matching drop belongs in Down.
            migrationBuilder.DropColumn(
                name: "Setting",
                table: "Acc_Cashier",
                schema: "Dbo");
        }
    }
}
