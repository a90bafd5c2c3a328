/*
 * Moves a set of access columns (four "All…Access" flags, four bank references, customer, default
 * customer group, depot, sandogh and visitor references, and a LoginAccess number) from
 * Acc_UserAcc to Acc_Cashier in the Dbo schema. Up first adds the columns on Acc_Cashier with an
 * index and a foreign key from CusGuid to Acc_Tafsil.Guid. It then runs a resource SQL script and
 * resets ServerStatus on Acc_UserAcc, and only then drops the old foreign key, index and columns
 * there. Down rebuilds the Acc_UserAcc shape and removes the Acc_Cashier columns, but runs no SQL,
 * so no values are carried back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;
using JallaLio.Model;
using JallaLio.Properties;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220505073228_Add_Access_to_Cashier")]
    public partial class Add_Access_to_Cashier : Migration
    {
        /// <summary>
        /// The steps run in a fixed order: add the target columns, copy with SQL, then tear down
        /// the source. Both column sets exist only in the middle step, so the SQL calls must stay
        /// between the AddColumn and DropColumn groups.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The flag columns are non-nullable, so existing Acc_Cashier rows need a value when
            // the column is added. The default false fills every current row with "no access"
            // until the script below sets real values.
            migrationBuilder.AddColumn<bool>(
                name: "AllBanksAccess",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllDepotsAccess",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllSandoghsAccess",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllVisitorAccess",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // The Guid reference columns are nullable and have no default, so existing rows get
            // NULL here. No store type is given, so the provider picks it from the CLR type; Down
            // names "uniqueidentifier" explicitly for the same columns.
            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid1",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid2",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid3",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid4",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            // CusGuid is the only new column given an index and a foreign key below. The other
            // Guid columns get neither, so the database does not check them against any table.
            migrationBuilder.AddColumn<Guid>(
                name: "CusGuid",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DefaultCusGroup",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            // LoginAccess is a non-nullable smallint, so existing rows start at 0 until the data
            // script runs.
            migrationBuilder.AddColumn<short>(
                name: "LoginAccess",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short) 0);

            migrationBuilder.AddColumn<Guid>(
                name: "SandoghGuid",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "VisitorGuid",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: true);

            // The index on CusGuid is created before the foreign key that uses that column. Down
            // drops the key before the index, in the reverse order.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Cashier_CusGuid",
                table: "Acc_Cashier",
                column: "CusGuid",
                schema: "Dbo");

            // With NoAction, deleting an Acc_Tafsil row still referenced by a cashier's CusGuid is
            // rejected rather than cascaded. Cashiers whose CusGuid is NULL are not constrained.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Cashier_Acc_Tafsil_CusGuid",
                table: "Acc_Cashier",
                column: "CusGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // The script text comes from the Resources class, not from this file. It runs after
            // the Acc_Cashier columns exist and before any Acc_UserAcc column is dropped. Moving
            // it below the DropColumn calls would leave it only the new, defaulted columns to work
            // with.
            migrationBuilder.Sql(Resources.UpdateCashierFromUser);
            // This update has no WHERE clause, so it sets ServerStatus to 0 on every Acc_UserAcc
            // row, not only on rows the script above touched.
            migrationBuilder.Sql("Update Acc_UserAcc Set ServerStatus=0");

            // The foreign key and then the index on Acc_UserAcc.CusGuid are removed first. The
            // column cannot be dropped while a constraint or index still depends on it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_UserAcc_Acc_Tafsil_CusGuid",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_UserAcc_CusGuid",
                table: "Acc_UserAcc",
                schema: "Dbo");

            // From here each DropColumn discards the Acc_UserAcc values for good. Any value the
            // resource script did not copy into Acc_Cashier is lost once Up completes.
            migrationBuilder.DropColumn(
                name: "AllBanksAccess",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AllDepotsAccess",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AllSandoghsAccess",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AllVisitorAccess",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid1",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid2",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid3",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid4",
                table: "Acc_UserAcc",
                schema: "Dbo");

            // CusGuid can be dropped at this point only because its foreign key and index were
            // removed at the start of this teardown.
            migrationBuilder.DropColumn(
                name: "CusGuid",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DefaultCusGroup",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DepotGuid",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "LoginAccess",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SandoghGuid",
                table: "Acc_UserAcc",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VisitorGuid",
                table: "Acc_UserAcc",
                schema: "Dbo");
        }

        /// <summary>
        /// Down undoes Up's schema changes in reverse. The Acc_Cashier key and index go first, then
        /// the Acc_Cashier columns, then the Acc_UserAcc columns, index and key are rebuilt. No SQL
        /// is run in either direction, so the rebuilt Acc_UserAcc columns hold only defaults and
        /// NULLs.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key on Acc_Cashier.CusGuid must be dropped before its index and before
            // the CusGuid column below.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Cashier_Acc_Tafsil_CusGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Cashier_CusGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            // Dropping these columns discards the values the script placed on Acc_Cashier. Nothing
            // in Down copies them back to Acc_UserAcc first.
            migrationBuilder.DropColumn(
                name: "AllBanksAccess",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AllDepotsAccess",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AllSandoghsAccess",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "AllVisitorAccess",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid1",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid2",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid3",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "BankGuid4",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "CusGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DefaultCusGroup",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DepotGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "LoginAccess",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SandoghGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "VisitorGuid",
                table: "Acc_Cashier",
                schema: "Dbo");

            // The restored columns name their store types (bit, uniqueidentifier, smallint)
            // explicitly, while Up left the type to the provider. The flags come back non-nullable
            // with default false, so every existing user row reads as having no access.
            migrationBuilder.AddColumn<bool>(
                name: "AllBanksAccess",
                table: "Acc_UserAcc",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllDepotsAccess",
                table: "Acc_UserAcc",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllSandoghsAccess",
                table: "Acc_UserAcc",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllVisitorAccess",
                table: "Acc_UserAcc",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            // The restored Guid columns are nullable with no default, so every existing
            // Acc_UserAcc row gets NULL in them.
            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid1",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid2",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid3",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid4",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CusGuid",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DefaultCusGroup",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            // LoginAccess comes back as a non-nullable smallint, with 0 on every existing row.
            migrationBuilder.AddColumn<short>(
                name: "LoginAccess",
                table: "Acc_UserAcc",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short) 0);

            migrationBuilder.AddColumn<Guid>(
                name: "SandoghGuid",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "VisitorGuid",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: true);

            // The index is recreated before the foreign key, in the same order Up used for
            // Acc_Cashier.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_UserAcc_CusGuid",
                table: "Acc_UserAcc",
                column: "CusGuid",
                schema: "Dbo");

            // This recreates the Acc_UserAcc key to Acc_Tafsil.Guid with NoAction, matching the
            // rule Up put on Acc_Cashier. Since every CusGuid here is NULL at this point, adding
            // the constraint finds no row to reject.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_UserAcc_Acc_Tafsil_CusGuid",
                table: "Acc_UserAcc",
                column: "CusGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
