/*
 * An Entity Framework Core migration that moves a set of access flags and default reference
 * columns from Acc_UserAcc to Acc_Cashier, all in the Dbo schema. Up first adds the columns to
 * Acc_Cashier and links CusGuid there to Acc_Tafsil. It then runs a SQL script from the project
 * resources and resets ServerStatus on Acc_UserAcc. Only after that does it drop the matching
 * foreign key, index and columns from Acc_UserAcc. Down undoes the schema changes in reverse order
 * but runs no SQL, so no values are carried back.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220505073228_Add_Access_to_Cashier")]
    public partial class Add_Access_to_Cashier : Migration
    {
        /// <summary>
        /// The order is fixed: add the target columns, run the resource script while both the old
        /// and the new columns exist, and only then drop the old ones. Reordering these steps would
        /// leave the script pointing at columns that are gone or not yet created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each non-nullable column gets a default so that the ALTER succeeds on a table that
            // already has rows. With this default, every existing cashier starts with this flag
            // set to false.
            migrationBuilder.AddColumn<bool>(
                name: "AllBanksAccess",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllDepotsAccess",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllSandoghsAccess",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllVisitorAccess",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: false);

            // The Guid columns are nullable and have no default, so existing Acc_Cashier rows get
            // NULL in them. The four BankGuid columns are separate slots rather than a child
            // table.
            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid1",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid2",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid3",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid4",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            // CusGuid is the only added column that gets an index and a foreign key. Both are
            // created below.
            migrationBuilder.AddColumn<Guid>(
                name: "CusGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DefaultCusGroup",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            // LoginAccess is a smallint that starts at 0 for existing rows. The migration does not
            // define what its values mean.
            migrationBuilder.AddColumn<short>(
                name: "LoginAccess",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<Guid>(
                name: "SandoghGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "VisitorGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                nullable: true);

            // The index name follows the Entity Framework Core pattern IX_<table>_<column>. Down
            // drops it by this exact name.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Cashier_CusGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                column: "CusGuid");

            // Every row holds NULL in CusGuid at this point, so the constraint can be added
            // without violations. From then on, any non-null value written, including by the
            // script below, must match an existing Acc_Tafsil.Guid. NoAction means deleting a
            // referenced Acc_Tafsil row is rejected rather than cascaded or nulled.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_Cashier_Acc_Tafsil_CusGuid",
                schema: "Dbo",
                table: "Acc_Cashier",
                column: "CusGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            // Runs the SQL text stored in the UpdateCashierFromUser resource. This is the only
            // step where both the new Acc_Cashier columns and the old Acc_UserAcc columns exist at
            // once. If the script fails, the columns after it are never dropped.
            migrationBuilder.Sql(Properties.Resources.UpdateCashierFromUser);
            // There is no WHERE clause, so every Acc_UserAcc row gets ServerStatus 0. The table
            // name has no schema prefix, so it resolves against the connection's default schema,
            // unlike the calls that pass "Dbo".
            migrationBuilder.Sql("Update Acc_UserAcc Set ServerStatus=0");

            // The foreign key must go before its column, because SQL Server refuses to drop a
            // column that a constraint still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_UserAcc_Acc_Tafsil_CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            // The index on CusGuid is dropped next, since a column that an index depends on cannot
            // be dropped either.
            migrationBuilder.DropIndex(
                name: "IX_Acc_UserAcc_CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            // From here on the Acc_UserAcc columns are removed. Any value not copied by the script
            // above is lost, and Down cannot restore it.
            migrationBuilder.DropColumn(
                name: "AllBanksAccess",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "AllDepotsAccess",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "AllSandoghsAccess",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "AllVisitorAccess",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "BankGuid1",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "BankGuid2",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "BankGuid3",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "BankGuid4",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "DefaultCusGroup",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "DepotGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "LoginAccess",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "SandoghGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");

            migrationBuilder.DropColumn(
                name: "VisitorGuid",
                schema: "Dbo",
                table: "Acc_UserAcc");
        }

        /// <summary>
        /// Runs in mirror order to Up: constraint, index and columns on Acc_Cashier first, then the
        /// columns, index and key on Acc_UserAcc. No SQL moves data back, so the restored columns
        /// hold false, 0 or NULL, and the Acc_Cashier values are discarded.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first, for the same reason as in Up: the CusGuid column cannot be removed
            // while the constraint references it.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_Cashier_Acc_Tafsil_CusGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            // Uses the same name that Up passed to CreateIndex. Renaming the index in one method
            // without the other would make this step fail.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Cashier_CusGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            // Dropping these columns deletes whatever access settings were stored on cashiers
            // after Up ran.
            migrationBuilder.DropColumn(
                name: "AllBanksAccess",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "AllDepotsAccess",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "AllSandoghsAccess",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "AllVisitorAccess",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "BankGuid1",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "BankGuid2",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "BankGuid3",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "BankGuid4",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "CusGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "DefaultCusGroup",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "DepotGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "LoginAccess",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "SandoghGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            migrationBuilder.DropColumn(
                name: "VisitorGuid",
                schema: "Dbo",
                table: "Acc_Cashier");

            // Unlike Up, these calls state the store types (bit, uniqueidentifier, smallint)
            // explicitly; Up leaves the column type to the provider's default mapping. The
            // defaults match Up, so every existing row gets false here.
            migrationBuilder.AddColumn<bool>(
                name: "AllBanksAccess",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllDepotsAccess",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllSandoghsAccess",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "AllVisitorAccess",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // The restored Guid columns are nullable, so existing user rows come back with NULL in
            // them.
            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid1",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid2",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid3",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "BankGuid4",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DefaultCusGroup",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DepotGuid",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            // Restored as smallint, default 0, matching the type LoginAccess has in Acc_Cashier.
            migrationBuilder.AddColumn<short>(
                name: "LoginAccess",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<Guid>(
                name: "SandoghGuid",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "VisitorGuid",
                schema: "Dbo",
                table: "Acc_UserAcc",
                type: "uniqueidentifier",
                nullable: true);

            // The index must exist before the foreign key below is recreated on the same column.
            // It reuses the exact name that Up dropped.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_UserAcc_CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc",
                column: "CusGuid");

            // Recreated with the same name, principal and NoAction rule that Up removed. It can be
            // added because every restored CusGuid is NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_UserAcc_Acc_Tafsil_CusGuid",
                schema: "Dbo",
                table: "Acc_UserAcc",
                column: "CusGuid",
                principalSchema: "Dbo",
                principalTable: "Acc_Tafsil",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
