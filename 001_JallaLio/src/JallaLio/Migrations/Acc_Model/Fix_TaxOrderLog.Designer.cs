using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240226102532_Fix_TaxOrderLog")]
    public partial class Fix_TaxOrderLog : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.AddColumn<short>(
                name: "NewState",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "OldState",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<int>(
                name: "Subject",
                table: "Acc_TaxOrderLog",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<DateTime>(
                name: "TaxDeliveryDate",
                table: "Acc_TaxOrderLog",
                type: "datetime",
                schema: "Dbo",
                nullable: true);

            migrationBuilder.Sql("Update Acc_TaxOrderLog Set Subject=Action");
            migrationBuilder.Sql("Update Acc_TaxOrderLog Set NewState=TaxResult");
            migrationBuilder.Sql("Update Acc_TaxOrderLog Set TaxDeliveryDate=DeliveryDate");
            migrationBuilder.Sql("Update Acc_TaxOrderLog Set DeliveryDate=null");

            migrationBuilder.DropColumn(
                name: "Action",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxResult",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<short>(
                name: "Action",
                table: "Acc_TaxOrderLog",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.AddColumn<short>(
                name: "TaxResult",
                table: "Acc_TaxOrderLog",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValue: (short)0);

            migrationBuilder.Sql("Update Acc_TaxOrderLog Set Action=Subject");
            migrationBuilder.Sql("Update Acc_TaxOrderLog Set TaxResult=NewState");
            migrationBuilder.Sql("Update Acc_TaxOrderLog Set DeliveryDate=TaxDeliveryDate");

            migrationBuilder.DropColumn(
                name: "DeliveryId",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryMessage",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "DeliveryShortMessage",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "HostRefrenced",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "NewState",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "OldState",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "ServerStatus",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "Subject",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");

            migrationBuilder.DropColumn(
                name: "TaxDeliveryDate",
                table: "Acc_TaxOrderLog",
                schema: "Dbo");
        }
    }
}
