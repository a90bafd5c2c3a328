/*
 * Entity Framework Core migration that replaces a set of generic columns on Acc_Customer with a
 * dedicated Email column and gives Acc_Kardex an identity Id. Up drops the old indexes and columns
 * first, then adds the new columns, cleans duplicate values with raw SQL, and copies RSTR9 into
 * Email before RSTR9 is dropped. It then rebuilds the Kardex clustered index with Id and adds a
 * filtered unique index on User and Email. Down restores the earlier schema only: the re-added
 * columns come back empty and the Email values are discarded.
 */
#nullable disable

using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211031095140_Add_Email_To_Customer")]
    public partial class Add_Email_To_Customer : Migration
    {
        /// <summary>
        /// The steps run in dependency order: indexes go before the columns they cover, and Email
        /// must exist and be filled before RSTR9 is removed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The clustered index is dropped here and recreated further down with Id as an extra
            // key column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                table: "Acc_Kardex",
                schema: "Dbo");

            // The non-unique User/Password index is dropped and replaced later by the unique
            // User/Email index.
            migrationBuilder.DropIndex(
                name: "IX_Customer_Username_Password",
                table: "Acc_Customer",
                schema: "Dbo");

            // These drops discard the stored values. Down re-adds the columns as nullable, and
            // they come back holding NULL.
            migrationBuilder.DropColumn(
                name: "RDate2",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RDate3",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RDate5",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR1",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR10",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR2",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR3",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR4",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR5",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR6",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR7",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "RSTR8",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Rdate1",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Rdate4",
                table: "Acc_Customer",
                schema: "Dbo");

            // With the SqlServer identity annotation (seed 1, step 1), SQL Server numbers the
            // existing rows itself when the column is added.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Kardex",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");

            // Email is nullable and limited to 50 characters. It has to exist before the copy from
            // RSTR9 below.
            migrationBuilder.AddColumn<string>(
                name: "Email",
                schema: "Dbo",
                table: "Acc_Customer",
                maxLength: 50,
                nullable: true);

            // Each pass sets [User] to null on the row with the highest Guid in every group that
            // still shares a [User]. The loop repeats until no duplicates remain, so three
            // rows sharing one name take two passes and leave one row with the name. This must run
            // before the unique index at the end is created.
            migrationBuilder.Sql("while (exists(select 1 from Acc_Customer where not [User] is null group by [User] having count(*)>1)) begin update Acc_Customer set [User]=null where Guid in (select max(GUID) from Acc_Customer where not [User] is null group by [User] having count(*)>1) end");
            // Uses the same loop as the User cleanup above, applied to RSTR9. One row is kept for
            // each non-null value, so the values copied into Email are not repeated between rows.
            migrationBuilder.Sql("while (exists(select 1 from Acc_Customer where not RSTR9 is null group by RSTR9 having count(*)>1)) begin update Acc_Customer set RSTR9=null where Guid in ( select max(GUID) from Acc_Customer where not RSTR9 is null group by RSTR9 having count(*)>1) end");
            // Only rows whose RSTR9 is neither null nor empty are copied. Empty strings leave
            // Email as NULL. LEFT trims each value to the 50-character limit, so a 60-character
            // value keeps its first 50 characters.
            migrationBuilder.Sql("update Acc_Customer set Email=LEFT(RSTR9,50) where ISNULL(RSTR9,'')<>''");

            // Dropped only after the copy above, because the statement reads from this column.
            migrationBuilder.DropColumn(
                name: "RSTR9",
                schema: "Dbo",
                table: "Acc_Customer");

            // Appending the identity Id gives every key a distinct value, even when ProductGuid,
            // DepotGuid and DateM repeat across rows.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                schema: "Dbo",
                table: "Acc_Kardex",
                columns: new[] { "ProductGuid", "DepotGuid", "DateM", "Id" })
                .Annotation("SqlServer:Clustered", true);

            // The filter leaves out rows where either column is NULL. That includes the rows whose
            // User was cleared by the cleanup loop. Since User values are already distinct, index
            // creation does not hit duplicate pairs.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_User_Email",
                schema: "Dbo",
                table: "Acc_Customer",
                columns: new[] { "User", "Email" },
                unique: true,
                filter: "[User] IS NOT NULL AND [Email] IS NOT NULL");
        }

        /// <summary>
        /// Undoes Up in reverse order. Data moved or cleared by Up is not put back: RSTR9 returns
        /// empty and the cleared User values stay NULL.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped before the Id column because Id is one of its key columns.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                schema: "Dbo",
                table: "Acc_Kardex");

            // Dropped before Email, which the index covers.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_User_Email",
                schema: "Dbo",
                table: "Acc_Customer");

            migrationBuilder.DropColumn(
                name: "Id",
                schema: "Dbo",
                table: "Acc_Kardex");

            // The Email values are lost here. Nothing copies them back into RSTR9.
            migrationBuilder.DropColumn(
                name: "Email",
                schema: "Dbo",
                table: "Acc_Customer");

            // Every restored column is nullable, so the existing rows can be given NULL.
            migrationBuilder.AddColumn<DateTime>(
                name: "RDate2",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RDate3",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RDate5",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR1",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR10",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR2",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR3",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR4",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR5",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR6",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR7",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR8",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            // RSTR9 returns as nvarchar(max) with no data. Before Up dropped it, its contents had
            // been copied into Email.
            migrationBuilder.AddColumn<string>(
                name: "RSTR9",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "Rdate1",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "datetime",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "Rdate4",
                schema: "Dbo",
                table: "Acc_Customer",
                type: "datetime",
                nullable: true);

            // Rebuilt on the three original columns without Id. This matches the index as it was
            // before Up ran.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                schema: "Dbo",
                table: "Acc_Kardex",
                columns: new[] { "ProductGuid", "DepotGuid", "DateM" })
                .Annotation("SqlServer:Clustered", true);

            // Recreated without uniqueness, as it was before Up. Duplicate User/Password pairs are
            // therefore allowed again.
            migrationBuilder.CreateIndex(
                name: "IX_Customer_Username_Password",
                schema: "Dbo",
                table: "Acc_Customer",
                columns: new[] { "User", "Password" });
        }
    }
}
