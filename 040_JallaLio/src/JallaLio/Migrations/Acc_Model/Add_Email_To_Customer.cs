/*
 * Migrates the Acc_Customer and Acc_Kardex tables forward and back. Up drops the generic RDate and
 * RSTR columns from Acc_Customer and adds an Email column filled from RSTR9. It also clears
 * duplicate logins with raw SQL and replaces the User/Password index with a unique filtered index
 * on User and Email. On Acc_Kardex it adds an identity Id column and appends it to the clustered
 * index key. Down reverses the schema changes in the opposite order, but restored columns come
 * back empty and values cleared or copied in Up are not recovered.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211031095140_Add_Email_To_Customer")]
    public partial class Add_Email_To_Customer : Migration
    {
        /// <summary>
        /// The steps depend on their order: Email is added before data is copied into it, and RSTR9
        /// is dropped only after that copy.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The clustered index is dropped here and rebuilt near the end with Id as an extra key
            // column, because an index's column list cannot be changed in place.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                table: "Acc_Kardex",
                schema: "Dbo");

            // Nothing in Up recreates this User/Password index; the unique index created at the
            // end covers User together with Email instead.
            migrationBuilder.DropIndex(
                name: "IX_Customer_Username_Password",
                table: "Acc_Customer",
                schema: "Dbo");

            // These fourteen drops remove Rdate/RDate 1 to 5 and every RSTR column from 1 to 10
            // except RSTR9, whose values are still needed to fill Email.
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

            // The SqlServer identity annotation, seeded at 1 and stepping by 1, makes SQL Server
            // number existing and new rows itself. This gives every row a distinct Id, which keeps
            // the key of the rebuilt clustered index distinct.
            migrationBuilder.AddColumn<int>(
                name: "Id",
                table: "Acc_Kardex",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0)
                .Annotation("SqlServer:Identity", "1, 1");

            // Email is nullable and holds at most 50 characters. Customers without an RSTR9 value
            // keep null here, and the filtered index below leaves those rows unconstrained.
            migrationBuilder.AddColumn<string>(
                name: "Email",
                table: "Acc_Customer",
                maxLength: 50,
                schema: "Dbo",
                nullable: true);

            // Each pass clears [User] on the row with the highest Guid in every group of duplicate
            // logins, and the loop repeats until no login is shared. For example, three
            // rows sharing one login lose it in two passes and one row keeps it. This must finish
            // before the unique index on User and Email is created.
            migrationBuilder.Sql("while (exists(select 1 from Acc_Customer where not [User] is null group by [User] having count(*)>1)) begin update Acc_Customer set [User]=null where Guid in (select max(GUID) from Acc_Customer where not [User] is null group by [User] having count(*)>1) end");

            // This applies the same pass-by-pass clearing as the [User] loop to RSTR9. Afterwards
            // each non-null RSTR9 value, including an empty string, is held by at most one row
            // before it is copied into Email.
            migrationBuilder.Sql("while (exists(select 1 from Acc_Customer where not RSTR9 is null group by RSTR9 having count(*)>1)) begin update Acc_Customer set RSTR9=null where Guid in ( select max(GUID) from Acc_Customer where not RSTR9 is null group by RSTR9 having count(*)>1) end");

            // Only non-null, non-empty RSTR9 values are copied, cut to Email's 50-character limit.
            // For example, a 60-character value keeps its first 50, and an empty string leaves
            // Email null.
            migrationBuilder.Sql("update Acc_Customer set Email=LEFT(RSTR9,50) where ISNULL(RSTR9,'')<>''");

            // This drop has to stay after the copy above, because moving it earlier would lose the
            // values Email is filled from.
            migrationBuilder.DropColumn(
                name: "RSTR9",
                table: "Acc_Customer",
                schema: "Dbo");

            // The rebuilt index keeps the dropped index's name and columns, adds Id, and stays
            // clustered. The table therefore stays ordered by ProductGuid, DepotGuid and DateM,
            // with Id breaking ties.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                table: "Acc_Kardex",
                columns: new[] { "ProductGuid", "DepotGuid", "DateM", "Id" },
                schema: "Dbo")
                .Annotation("SqlServer:Clustered", true);

            // The filter keeps rows where User or Email is null out of the uniqueness check, so
            // rows nulled by the loops above do not clash. The [User] loop already leaves each
            // non-null User on only one row, so every indexed pair is distinct when the index is
            // built.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Customer_User_Email",
                table: "Acc_Customer",
                columns: new[] { "User", "Email" },
                schema: "Dbo",
                unique: true,
                filter: "[User] IS NOT NULL AND [Email] IS NOT NULL");
        }

        /// <summary>
        /// Indexes that include Id and Email are dropped first, because SQL Server refuses to drop
        /// a column that an index still uses. After that the added columns are removed and the
        /// dropped ones are recreated.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                table: "Acc_Kardex",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_Customer_User_Email",
                table: "Acc_Customer",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Id",
                table: "Acc_Kardex",
                schema: "Dbo");

            // Dropping Email discards the copied addresses. RSTR9 is recreated below without them,
            // so the data moved in Up does not return.
            migrationBuilder.DropColumn(
                name: "Email",
                table: "Acc_Customer",
                schema: "Dbo");

            // Date columns return as nullable datetime and string columns as nullable
            // nvarchar(max), with no values in existing rows.
            migrationBuilder.AddColumn<DateTime>(
                name: "RDate2",
                table: "Acc_Customer",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RDate3",
                table: "Acc_Customer",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RDate5",
                table: "Acc_Customer",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR1",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR10",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR2",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR3",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR4",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR5",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR6",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR7",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR8",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RSTR9",
                table: "Acc_Customer",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "Rdate1",
                table: "Acc_Customer",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "Rdate4",
                table: "Acc_Customer",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            // The clustered index is rebuilt on its three original columns, after Id itself has
            // been dropped.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Kardex_prdGuid_DepotGuid_Date",
                table: "Acc_Kardex",
                columns: new[] { "ProductGuid", "DepotGuid", "DateM" },
                schema: "Dbo")
                .Annotation("SqlServer:Clustered", true);

            // The User/Password index returns as a plain non-unique index, so nothing checks User
            // values for duplicates after Down.
            migrationBuilder.CreateIndex(
                name: "IX_Customer_Username_Password",
                table: "Acc_Customer",
                columns: new[] { "User", "Password" },
                schema: "Dbo");
        }
    }
}
