/*
 * Moves the clustered index of the Acc_SanadPrint table in schema Dbo from its Guid primary key to
 * a unique index on the (AsGuid, AsType) pair; Down moves it back.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230205114517_Add_Index_in_SanadPrint")]
    public partial class Add_Index_in_SanadPrint : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The key is dropped and re-added as nonclustered first because SQL Server allows one
            // clustered index per table, and the index created below needs that slot.
            migrationBuilder.DropPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Dbo");

            migrationBuilder.AddPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Guid", "Dbo").Annotation("SqlServer:Clustered", false);

            // Creating the unique index below fails while any (AsGuid, AsType) pair repeats. This
            // deletes the extra copies of each such pair, keeping one row per pair.
            migrationBuilder.Sql(";with X as (select ROW_NUMBER() over (partition by AsGuid,AsType order by Guid) As RowNo from Acc_SanadPrint) delete from X where RowNo>1", false);

            // Unique, so each AsGuid and AsType combination matches at most one row.
            migrationBuilder.CreateIndex("IX_Acc_SanadPrint_AsGuid_AsType", "Acc_SanadPrint", new string[] {
                "AsGuid",
                "AsType"
            }, "Dbo", true).Annotation("SqlServer:Clustered", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Re-adding the key without the nonclustered annotation lets SQL Server make it
            // clustered by default, which works only after the clustered index is dropped.
            migrationBuilder.DropPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Dbo");
            migrationBuilder.DropIndex("IX_Acc_SanadPrint_AsGuid_AsType", "Acc_SanadPrint", "Dbo");
            migrationBuilder.AddPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Guid", "Dbo");
        }
    }
}
