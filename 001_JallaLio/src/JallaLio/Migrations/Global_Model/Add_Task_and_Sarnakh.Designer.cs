using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Migrations;
namespace JallaLio.Migrations.Global_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Global_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20240304114114_Add_Task_and_Sarnakh")]
    public partial class Add_Task_and_Sarnakh : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
          name: "Global_SarNakh",
          columns: table => new
          {
              Guid = table.Column<Guid>(nullable: false),
              RegisterNumber = table.Column<string>(maxLength: 500, nullable: true),
              Reception = table.Column<string>(maxLength: 500, nullable: true),
              IntroductionGuid = table.Column<Guid>(nullable: false),
              Confirm = table.Column<string>(nullable: true),
              SarNakhDate = table.Column<DateTime>(type: "datetime", nullable: false),
              IsForThird = table.Column<bool>(nullable: false),
              Note = table.Column<string>(nullable: true),
              SarNakhTime = table.Column<int>(nullable: false),
              CreateUser = table.Column<Guid>(nullable: true)
          },
          constraints: table =>
          {
              table.PrimaryKey("PK_Global_SarNakh", x => x.Guid);
              table.ForeignKey(
                          name: "FK_Global_SarNakh_Global_IntroductionMethod_IntroductionGuid",
                          column: x => x.IntroductionGuid,
                          principalTable: "Global_IntroductionMethod",
                          principalColumn: "Guid",
                          principalSchema: "Dbo",
                          onDelete: Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction,
                          onUpdate: Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.NoAction);
          },
          schema: "Dbo");

            migrationBuilder.CreateTable(
                name: "Global_Task",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Id2 = table.Column<string>(maxLength: 500, nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    AssignDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    ReassignDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    ConfirmTime = table.Column<DateTime>(type: "datetime", nullable: true),
                    TaskTime = table.Column<int>(nullable: false),
                    ConfirmUser = table.Column<Guid>(nullable: true),
                    ConfirmRate = table.Column<int>(nullable: false),
                    Confirm = table.Column<string>(nullable: true),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    Note = table.Column<string>(nullable: true),
                    IsDeleted = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Global_Task", x => x.Guid);
                    table.ForeignKey(
                        name: "FK_Global_Task_Global_Task_MasterGuid",
                        column: x => x.MasterGuid,
                        principalTable: "Global_Task",
                        principalColumn: "Guid",
                        principalSchema: "Dbo",
                        onDelete: ReferentialAction.NoAction,
                        onUpdate: ReferentialAction.NoAction);
                },
                schema: "Dbo");

            migrationBuilder.CreateTable(
                name: "Global_SarNakhCashierRelation",
                columns: table => new
                {
                    RegisterGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false)
                },
                schema: "Dbo");

            migrationBuilder.CreateTable(
                name: "Global_SarNakhLocation",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    RegisterGuid = table.Column<int>(nullable: false),
                    OpeningHourText = table.Column<string>(maxLength: 500, nullable: true),
                    AreaText = table.Column<string>(maxLength: 500, nullable: true),
                    LocationDescription = table.Column<string>(maxLength: 500, nullable: true),
                    AdditionTextLocation = table.Column<string>(maxLength: 500, nullable: true),
                    FormerAddress = table.Column<string>(maxLength: 500, nullable: true)
                },
                schema: "Dbo");

            migrationBuilder.CreateTable(
                name: "Global_SarNakhNumbers",
                columns: table => new
                {
                    RegisterNumber = table.Column<string>(nullable: false),
                    Guid = table.Column<Guid>(nullable: false),
                    Mobile = table.Column<string>(maxLength: 500, nullable: true)
                },
                schema: "Dbo");

            migrationBuilder.CreateTable(
                name: "Global_TaskCashierRelation",
                columns: table => new
                {
                    TaskGuid = table.Column<Guid>(nullable: false),
                    CashierGuid = table.Column<Guid>(nullable: false),
                    SectorId = table.Column<short>(nullable: false)
                },
                schema: "Dbo");

            migrationBuilder.CreateTable(
                name: "Global_TaskFileRelation",
                columns: table => new
                {
                    TaskGuid = table.Column<Guid>(nullable: false),
                    FileGuid = table.Column<Guid>(nullable: false)
                },
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Global_SarNakh_IntroductionGuid",
                table: "Global_SarNakh",
                column: "IntroductionGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Global_Task_Id2",
                table: "Global_Task",
                column: "Id2",
                unique: true,
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Global_Task_MasterGuid",
                table: "Global_Task",
                column: "MasterGuid",
                schema: "Dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Global_TaskFileRelation_FileGuid",
                table: "Global_TaskFileRelation",
                column: "FileGuid",
                schema: "Dbo");
        }
    }
}
