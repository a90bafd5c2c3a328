/*
 * Makes cashier user names unique in Acc_Cashier: Up renames duplicates with a numeric suffix,
 * redefines the column and adds a unique index, while Down drops the index and restores
 * nvarchar(max) without undoing the renames.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241003061050_Add_UniqueIndex_On_CashierUserName")]
    public partial class Add_UniqueIndex_On_CashierUserName : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Duplicates must be renamed first or the unique index would fail. Rows sharing a
            // UserName are ranked by Guid descending; the top row keeps its name and the rest get
            // the rank minus one as a suffix, so three "ana" rows become "ana", "ana_1" and
            // "ana_2". Renamed rows also get ServerStatus 0 and a fresh Modified time.
            migrationBuilder.Sql
            (@"update Acc_Cashier
            set   UserName=NewUserName
                , ServerStatus=0
                , Modified=GETDATE()
            from Acc_Cashier
            inner join
            (
                select    Temp.*
                        , UserName+'_'+CAST(Rank-1 as nvarchar(50)) As NewUserName
                from
                (
                    select    UserName
                            , Guid
                            , RANK() over (Partition by UserName Order by Guid desc) as Rank
                    from Acc_Cashier
                ) as Temp
                where Rank>1
            ) As TempCashiers on TempCashiers.Guid=Acc_Cashier.Guid"
                , false);

            // SQL Server cannot use nvarchar(max) as an index key, so the column is altered before
            // the index is created.
            migrationBuilder.AlterColumn<string>(
                name: "UserName",
                table: "Acc_Cashier",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Cashier_UserName",
                table: "Acc_Cashier",
                column: "UserName",
                schema: "Dbo",
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index is dropped first because it cannot remain on an nvarchar(max) column.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Cashier_UserName",
                table: "Acc_Cashier",
                schema: "Dbo");

            migrationBuilder.AlterColumn<string>(
                name: "UserName",
                table: "Acc_Cashier",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: false,
                oldClrType: typeof(string));
        }
    }
}
