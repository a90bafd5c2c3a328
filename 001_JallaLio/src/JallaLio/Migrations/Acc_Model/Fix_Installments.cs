/*
 * An EF Core migration that moves the cashier, moein and tafsil references, along with the
 * per-group row count and price sum, from the person rows in Acc_AghsatAshkhas up to their group
 * rows in Acc_AghsatM_Group. Up works in a fixed order. It first removes groups with no member
 * rows and adds the new group columns. Next it fills those columns from an aggregate over the
 * member rows, while the source columns still exist. Only then does it drop the old member-level
 * keys, indexes and columns, and finally it indexes and links the new group columns. Down restores
 * the schema shape but not the data Up moved or deleted.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240813133609_Fix_Installments")]
    public partial class Fix_Installments : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Deletes groups that no member row points to, so every remaining group is matched by
            // the inner join in the later update. Without this, a group with no members would keep
            // the default Guid from the AddColumn calls, and the foreign keys added at the end
            // would check that value against the principal tables. Under SQL NOT IN rules, if any
            // GuidGroup value is null the subquery matches nothing and no group is deleted.
            migrationBuilder.Sql("delete from Acc_AghsatM_Group where Guid not in (select GuidGroup from Acc_AghsatAshkhas)");

            // The three Guid columns are non-nullable, so existing rows need a default until the
            // update below overwrites them for every group that has members.
            migrationBuilder.AddColumn<Guid>(
                name: "CashierGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "MoeinGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // SanadNo is nullable with no default, so existing groups get null here, and the
            // update below does not set it.
            migrationBuilder.AddColumn<int>(
                name: "SanadNo",
                table: "Acc_AghsatM_Group",
                schema: "Dbo",
                nullable: true,
                defaultValue: null);

            // Status starts false for existing rows, and the update below sets it to true for
            // every group that has members.
            migrationBuilder.AddColumn<bool>(
                name: "Status",
                table: "Acc_AghsatM_Group",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Copies data from member rows into their group, one aggregate row per GuidGroup, and
            // must run before the DropColumn calls that remove UserGuid, MoeinGuid and TafsilGuid
            // from Acc_AghsatAshkhas. For example, a group with three member rows priced 100, 200
            // and 50 gets Count 3 and Sum 350. MAX picks a single Guid when the member rows hold
            // different values, so each group ends up with one cashier (taken from UserGuid), one
            // moein and one tafsil. Count and Sum are written but not added in this migration, so
            // those columns must already exist on the group table.
            migrationBuilder.Sql("update    Acc_AghsatM_Group\r\nset       CashierGuid=Temp.CashierGuid\r\n\t\t, MoeinGuid=Temp.MoeinGuid\r\n\t\t, Status='true'\r\n\t\t, TafsilGuid=temp.TafsilGuid\r\n\t\t, Count=Temp.Count\r\n\t\t, Sum=Temp.Sum \r\nfrom Acc_AghsatM_Group\r\ninner join\r\n(\r\n\tselect    MAX(UserGuid) as CashierGuid\r\n\t\t\t, GuidGroup\r\n\t\t\t, MAX(MoeinGuid) as MoeinGuid\r\n\t\t\t, MAX(TafsilGuid) as TafsilGuid\r\n\t\t\t, sum(Price) as Sum\r\n\t\t\t, COUNT(*) As Count\r\n\tfrom Acc_AghsatAshkhas\r\n\tgroup by GuidGroup\r\n) as Temp on Acc_AghsatM_Group.Guid=Temp.GuidGroup");

            // Creates the moein foreign key only when it is missing, so the unconditional
            // DropForeignKey at the matching step below has a constraint to drop on every
            // database.
            migrationBuilder.Sql("IF NOT EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Acc_AghsatAshkhas_Acc_Moein_MoeinGuid]') AND parent_object_id = OBJECT_ID(N'[dbo].[Acc_AghsatAshkhas]'))\r\nALTER TABLE [dbo].[Acc_AghsatAshkhas]  WITH CHECK ADD  CONSTRAINT [FK_Acc_AghsatAshkhas_Acc_Moein_MoeinGuid] FOREIGN KEY([MoeinGuid])\r\nREFERENCES [dbo].[Acc_Moein] ([Guid])");

            // Same guard for the tafsil foreign key, which is likewise dropped just after.
            migrationBuilder.Sql("IF NOT EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Acc_AghsatAshkhas_Acc_Tafsil_TafsilGuid]') AND parent_object_id = OBJECT_ID(N'[dbo].[Acc_AghsatAshkhas]'))\r\nALTER TABLE [dbo].[Acc_AghsatAshkhas]  WITH CHECK ADD  CONSTRAINT [FK_Acc_AghsatAshkhas_Acc_Tafsil_TafsilGuid] FOREIGN KEY([TafsilGuid])\r\nREFERENCES [dbo].[Acc_Tafsil] ([Guid])");

            // The foreign keys and indexes on the member columns must go before the columns
            // themselves, because SQL Server refuses to drop a column that a constraint or index
            // still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Moein_MoeinGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Tafsil_TafsilGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Cashier_UserGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatAshkhas_MoeinGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatAshkhas_TafsilGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatAshkhas_UserGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            // Drops the member-level columns. The values of MoeinGuid, TafsilGuid and UserGuid now
            // survive only as the aggregated copies on the group.
            migrationBuilder.DropColumn(
                name: "Checked",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Count",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HType",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MoeinGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PriceMande",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "PriceSum",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "UserGuid",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            // Narrows Mounth from nvarchar(max) to 200 characters. If any existing value is
            // longer, SQL Server rejects the alter and the migration stops at this step.
            migrationBuilder.AlterColumn<string>(
                name: "Mounth",
                table: "Acc_AghsatAshkhas",
                maxLength: 200,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // The new column is nullable, so existing member rows get null and need no backfill.
            migrationBuilder.AddColumn<DateTime>(
                name: "VajhEltezamModified",
                table: "Acc_AghsatAshkhas",
                type: "datetime",
                schema: "Dbo",
                nullable: true,
                defaultValue: null);

            // Indexes the three new group columns before the foreign keys below reference them.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatM_Group_CashierGuid",
                table: "Acc_AghsatM_Group",
                column: "CashierGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatM_Group_MoeinGuid",
                table: "Acc_AghsatM_Group",
                column: "MoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatM_Group_TafsilGuid",
                table: "Acc_AghsatM_Group",
                column: "TafsilGuid",
                schema: "Dbo");

            // NoAction means deleting a cashier, moein or tafsil row that any group still
            // references is rejected instead of cascading to the group.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Cashier_CashierGuid",
                table: "Acc_AghsatM_Group",
                column: "CashierGuid",
                principalTable: "Acc_Cashier",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Moein_MoeinGuid",
                table: "Acc_AghsatM_Group",
                column: "MoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Tafsil_TafsilGuid",
                table: "Acc_AghsatM_Group",
                column: "TafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }

        /// <summary>
        /// Undoes Up in reverse order: group constraints and indexes first, then the group columns,
        /// then the member columns are rebuilt. Data is not restored. Groups deleted by Up stay
        /// deleted, and the values Up aggregated onto groups are not copied back to the members.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The group foreign keys and indexes are removed before the group columns they depend
            // on.
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Cashier_CashierGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Moein_MoeinGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropForeignKey(
                name: "FK_Acc_AghsatM_Group_Acc_Tafsil_TafsilGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatM_Group_CashierGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatM_Group_MoeinGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_AghsatM_Group_TafsilGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            // Dropping these columns discards the cashier, moein and tafsil values that are now
            // held only at group level. Count and Sum stay on the group because Up did not add
            // them.
            migrationBuilder.DropColumn(
                name: "CashierGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "MoeinGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "SanadNo",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TafsilGuid",
                table: "Acc_AghsatM_Group",
                schema: "Dbo");

            // Removes the column Up added to member rows, along with any values written to it
            // since.
            migrationBuilder.DropColumn(
                name: "VajhEltezamModified",
                table: "Acc_AghsatAshkhas",
                schema: "Dbo");

            // Widens Mounth back to nvarchar(max), which cannot fail on length, unlike the
            // narrowing in Up.
            migrationBuilder.AlterColumn<string>(
                name: "Mounth",
                table: "Acc_AghsatAshkhas",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 200,
                oldNullable: true);

            // The re-added member columns are non-nullable, so every existing row gets the default
            // given here rather than its earlier value.
            migrationBuilder.AddColumn<bool>(
                name: "Checked",
                table: "Acc_AghsatAshkhas",
                type: "bit",
                schema: "Dbo",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "Count",
                table: "Acc_AghsatAshkhas",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<short>(
                name: "HType",
                table: "Acc_AghsatAshkhas",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            // The three reference columns come back holding only the default Guid, and the foreign
            // keys created at the end are checked against those values.
            migrationBuilder.AddColumn<Guid>(
                name: "MoeinGuid",
                table: "Acc_AghsatAshkhas",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<decimal>(
                name: "PriceMande",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "PriceSum",
                table: "Acc_AghsatAshkhas",
                type: "decimal(18, 3)",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<Guid>(
                name: "TafsilGuid",
                table: "Acc_AghsatAshkhas",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "UserGuid",
                table: "Acc_AghsatAshkhas",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Indexes are rebuilt before the foreign keys below reference their columns.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatAshkhas_MoeinGuid",
                table: "Acc_AghsatAshkhas",
                column: "MoeinGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatAshkhas_TafsilGuid",
                table: "Acc_AghsatAshkhas",
                column: "TafsilGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_AghsatAshkhas_UserGuid",
                table: "Acc_AghsatAshkhas",
                column: "UserGuid",
                schema: "Dbo");

            // Unlike Up, these foreign keys are added with no existence guard, because the drops
            // earlier in Down have already removed any previous constraint of the same name.
            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Moein_MoeinGuid",
                table: "Acc_AghsatAshkhas",
                column: "MoeinGuid",
                principalTable: "Acc_Moein",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Tafsil_TafsilGuid",
                table: "Acc_AghsatAshkhas",
                column: "TafsilGuid",
                principalTable: "Acc_Tafsil",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_AghsatAshkhas_Acc_Cashier_UserGuid",
                table: "Acc_AghsatAshkhas",
                column: "UserGuid",
                principalTable: "Acc_Cashier",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
