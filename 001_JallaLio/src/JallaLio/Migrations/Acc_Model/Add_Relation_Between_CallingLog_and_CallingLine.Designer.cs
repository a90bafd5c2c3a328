#pragma warning disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20210429045642_Add_Relation_Between_CallingLog_and_CallingLine")]
    public partial class Add_Relation_Between_CallingLog_and_CallingLine : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_Acc_CallingLog_CoGuid",
                table: "Acc_CallingLog",
                column: "CoGuid",
                schema: "Dbo",
                unique: false,
                filter: null);

            migrationBuilder.AddForeignKey(
                name: "FK_Acc_CallingLog_Acc_CallingLine_CoGuid",
                table: "Acc_CallingLog",
                column: "CoGuid",
                principalTable: "Acc_CallingLine",
                schema: "Dbo",
                principalSchema: "Dbo",
                principalColumn: "Guid",
                onUpdate: ReferentialAction.NoAction,
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Acc_CallingLog_Acc_CallingLine_CoGuid",
                table: "Acc_CallingLog",
                schema: "Dbo");

            migrationBuilder.DropIndex(
                name: "IX_Acc_CallingLog_CoGuid",
                table: "Acc_CallingLog",
                schema: "Dbo");
        }
    }
}
