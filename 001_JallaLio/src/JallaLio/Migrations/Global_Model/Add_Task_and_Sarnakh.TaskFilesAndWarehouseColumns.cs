/*
 * Changes the database schema behind Global_ModelContext. Up creates a join table linking tasks to
 * files, adds a nullable creator column to Global_Task, and adds four non-nullable columns to
 * Acc_WarehouseMtmKala. Down reverses those steps. Both foreign keys on the join table cascade, so
 * link rows go away when either the task or the file is deleted.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Global_Model
{
    using System;
    using Microsoft.EntityFrameworkCore.Migrations;

    /// <inheritdoc/>
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::JallaLio.Model.Global_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20240304114114_Add_Task_and_Sarnakh")]
    public partial class Add_Task_and_Sarnakh : Migration
    {
        /// <inheritdoc/>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Global_TaskFileRelation",
                schema: "Dbo",
                columns: table => new
                {
                    TaskGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FileGuid = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table => {
                    // The composite key lets each task–file pair appear only once, and it leads
                    // with TaskGuid, so lookups by task use this key.
                    table.PrimaryKey("PK_Global_TaskFileRelation", x => new { x.TaskGuid, x.FileGuid });
                    // Deleting an Acc_FileInfo row deletes every link row that points at it.
                    table.ForeignKey(
                        name: "FK_Global_TaskFileRelation_Acc_FileInfo_FileGuid",
                        column: x => x.FileGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_FileInfo",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a Global_Task row also deletes its link rows, so a relation never
                    // outlives either side.
                    table.ForeignKey(
                        name: "FK_Global_TaskFileRelation_Global_Task_TaskGuid",
                        column: x => x.TaskGuid,
                        principalSchema: "Dbo",
                        principalTable: "Global_Task",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Cascade);
                });
            // Nullable, so existing tasks simply hold null and no default value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatorProgramUser",
                schema: "Dbo",
                table: "Global_Task",
                type: "uniqueidentifier",
                nullable: true);
            // Non-nullable, so existing rows are filled with the default 0L, and every
            // pre-existing row then shares that same Id value.
            migrationBuilder.AddColumn<long>(
                name: "Id",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);
            // Existing rows read as false for this flag and for ReceiptOrExpense below.
            migrationBuilder.AddColumn<bool>(
                name: "IsTempOrDeleted",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala",
                type: "bit",
                nullable: false,
                defaultValue: false);
            migrationBuilder.AddColumn<bool>(
                name: "ReceiptOrExpense",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala",
                type: "bit",
                nullable: false,
                defaultValue: false);
            // Non-nullable, so the fixed default is written into every existing row.
            migrationBuilder.AddColumn<Guid>(
                name: "WarehouseGuid",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));
            // The composite key is led by TaskGuid, so lookups and cascades coming from
            // Acc_FileInfo by FileGuid need this separate index.
            migrationBuilder.CreateIndex(
                name: "IX_Global_TaskFileRelation_FileGuid",
                schema: "Dbo",
                table: "Global_TaskFileRelation",
                column: "FileGuid");
        }

        /// <inheritdoc/>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and index, so no separate DropIndex step is
            // needed.
            migrationBuilder.DropTable(
                name: "Global_TaskFileRelation",
                schema: "Dbo");
            // Dropping these columns discards any data written into them since Up ran.
            migrationBuilder.DropColumn(
                name: "CreatorProgramUser",
                schema: "Dbo",
                table: "Global_Task");
            migrationBuilder.DropColumn(
                name: "Id",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala");
            migrationBuilder.DropColumn(
                name: "IsTempOrDeleted",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala");
            migrationBuilder.DropColumn(
                name: "ReceiptOrExpense",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala");
            migrationBuilder.DropColumn(
                name: "WarehouseGuid",
                schema: "Dbo",
                table: "Acc_WarehouseMtmKala");
        }
    }
}
