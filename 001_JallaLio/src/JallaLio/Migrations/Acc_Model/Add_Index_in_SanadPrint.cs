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
            // A table holds only one clustered index, so the primary key must release it before
            // the clustered index on AsGuid and AsType is created.
            migrationBuilder.DropPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Dbo");

            migrationBuilder.AddPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Guid", "Dbo").Annotation("SqlServer:Clustered", false);

            // Creating the unique index below fails while any (AsGuid, AsType) pair repeats. This
            // deletes every row whose AsGuid belongs to such a pair, all copies included.
            migrationBuilder.Sql("Delete Sanad from Acc_SanadPrint Sanad inner join (select AsGuid,AsType,COUNT(*) As Count from Acc_SanadPrint group by AsGuid,AsType having COUNT(*)>1) As X on X.AsGuid=Sanad.AsGuid", false);

            migrationBuilder.CreateIndex("IX_Acc_SanadPrint_AsGuid_AsType", "Acc_SanadPrint", new string[] {
                "AsGuid",
                "AsType"
            }, "Dbo", true).Annotation("SqlServer:Clustered", true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Dbo");
            migrationBuilder.DropIndex("IX_Acc_SanadPrint_AsGuid_AsType", "Acc_SanadPrint", "Dbo");
            // Re-added without the annotation, so it is clustered again; this is possible only
            // after the clustered index is dropped.
            migrationBuilder.AddPrimaryKey("PK_Acc_SanadPrint", "Acc_SanadPrint", "Guid", "Dbo");
        }
    }
}
