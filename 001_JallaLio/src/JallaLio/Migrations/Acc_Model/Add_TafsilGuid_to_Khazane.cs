/*
 * Adds two optional links from each row of the Acc_Reception and Acc_Pardakht tables in schema Dbo
 * to a row of Acc_Tafsil, matched on its Guid column. Up creates nullable Guid columns TafsilGuid2
 * and TafsilGuid3 on both tables, indexes each one, and then ties each one to Acc_Tafsil with a
 * foreign key. Down removes these objects in reverse dependency order. The attributes bind the
 * migration to Acc_ModelContext, and its identifier sets its place in the migration sequence.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20250617131100_Add_TafsilGuid_to_Khazane")]
	public partial class Add_TafsilGuid_to_Khazane : Migration
	{
		/// <summary>
		/// The steps run in this order because each foreign key needs its column to exist first:
		/// columns, then indexes, then constraints.
		/// </summary>
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Making the column nullable lets existing rows take NULL, so the migration works on
			// tables that already hold data without a default value. A NULL also passes the
			// foreign key check.
			migrationBuilder.AddColumn<Guid>(
				name: "TafsilGuid2",
				table: "Acc_Reception",
				schema: "Dbo",
				nullable: true
			);
			migrationBuilder.AddColumn<Guid>(
				name: "TafsilGuid3",
				table: "Acc_Reception",
				schema: "Dbo",
				nullable: true
			);
			// This is the same pair of columns as on Acc_Reception, repeated for Acc_Pardakht, so
			// both tables end up with the same shape.
			migrationBuilder.AddColumn<Guid>(
				name: "TafsilGuid2",
				table: "Acc_Pardakht",
				schema: "Dbo",
				nullable: true
			);
			migrationBuilder.AddColumn<Guid>(
				name: "TafsilGuid3",
				table: "Acc_Pardakht",
				schema: "Dbo",
				nullable: true
			);

			// Add indexes
			migrationBuilder.CreateIndex(
				name: "IX_Acc_Reception_TafsilGuid2",
				table: "Acc_Reception",
				column: "TafsilGuid2",
				schema: "Dbo"
			);
			migrationBuilder.CreateIndex(
				name: "IX_Acc_Reception_TafsilGuid3",
				table: "Acc_Reception",
				column: "TafsilGuid3",
				schema: "Dbo"
			);
			migrationBuilder.CreateIndex(
				name: "IX_Acc_Pardakht_TafsilGuid2",
				table: "Acc_Pardakht",
				column: "TafsilGuid2",
				schema: "Dbo"
			);
			migrationBuilder.CreateIndex(
				name: "IX_Acc_Pardakht_TafsilGuid3",
				table: "Acc_Pardakht",
				column: "TafsilGuid3",
				schema: "Dbo"
			);

			// Add foreign keys
			migrationBuilder.AddForeignKey(
				name: "FK_Acc_Pardakht_Acc_Tafsil_TafsilGuid2",
				table: "Acc_Pardakht",
				column: "TafsilGuid2",
				principalTable: "Acc_Tafsil",
				schema: "Dbo",
				principalSchema: "Dbo",
				principalColumn: "Guid",
				onUpdate: ReferentialAction.NoAction,
				onDelete: ReferentialAction.NoAction
			);
			// With NoAction on update and delete, the database refuses to delete an Acc_Tafsil
			// row, or change its Guid, while any of these four columns still points at it. It does
			// not cascade the change or set the column to NULL.
			migrationBuilder.AddForeignKey(
				name: "FK_Acc_Pardakht_Acc_Tafsil_TafsilGuid3",
				table: "Acc_Pardakht",
				column: "TafsilGuid3",
				principalTable: "Acc_Tafsil",
				schema: "Dbo",
				principalSchema: "Dbo",
				principalColumn: "Guid",
				onUpdate: ReferentialAction.NoAction,
				onDelete: ReferentialAction.NoAction
			);
			migrationBuilder.AddForeignKey(
				name: "FK_Acc_Reception_Acc_Tafsil_TafsilGuid2",
				table: "Acc_Reception",
				column: "TafsilGuid2",
				principalTable: "Acc_Tafsil",
				schema: "Dbo",
				principalSchema: "Dbo",
				principalColumn: "Guid",
				onUpdate: ReferentialAction.NoAction,
				onDelete: ReferentialAction.NoAction
			);
			migrationBuilder.AddForeignKey(
				name: "FK_Acc_Reception_Acc_Tafsil_TafsilGuid3",
				table: "Acc_Reception",
				column: "TafsilGuid3",
				principalTable: "Acc_Tafsil",
				schema: "Dbo",
				principalSchema: "Dbo",
				principalColumn: "Guid",
				onUpdate: ReferentialAction.NoAction,
				onDelete: ReferentialAction.NoAction
			);
		}

		/// <summary>
		/// Down undoes Up in reverse order: foreign keys, then indexes, then columns. A database
		/// can refuse to drop a column that a constraint or index still references.
		/// </summary>
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			migrationBuilder.DropForeignKey(
				name: "FK_Acc_Pardakht_Acc_Tafsil_TafsilGuid2",
				table: "Acc_Pardakht",
				schema: "Dbo"
			);
			migrationBuilder.DropForeignKey(
				name: "FK_Acc_Pardakht_Acc_Tafsil_TafsilGuid3",
				table: "Acc_Pardakht",
				schema: "Dbo"
			);
			migrationBuilder.DropForeignKey(
				name: "FK_Acc_Reception_Acc_Tafsil_TafsilGuid2",
				table: "Acc_Reception",
				schema: "Dbo"
			);
			migrationBuilder.DropForeignKey(
				name: "FK_Acc_Reception_Acc_Tafsil_TafsilGuid3",
				table: "Acc_Reception",
				schema: "Dbo"
			);

			migrationBuilder.DropIndex(
				name: "IX_Acc_Reception_TafsilGuid2",
				table: "Acc_Reception",
				schema: "Dbo"
			);
			migrationBuilder.DropIndex(
				name: "IX_Acc_Reception_TafsilGuid3",
				table: "Acc_Reception",
				schema: "Dbo"
			);
			migrationBuilder.DropIndex(
				name: "IX_Acc_Pardakht_TafsilGuid2",
				table: "Acc_Pardakht",
				schema: "Dbo"
			);
			migrationBuilder.DropIndex(
				name: "IX_Acc_Pardakht_TafsilGuid3",
				table: "Acc_Pardakht",
				schema: "Dbo"
			);

			// Dropping the columns loses any links stored in them. Running Up again brings back
			// empty columns, not the old values.
			migrationBuilder.DropColumn(
				name: "TafsilGuid2",
				table: "Acc_Reception",
				schema: "Dbo"
			);
			migrationBuilder.DropColumn(
				name: "TafsilGuid3",
				table: "Acc_Reception",
				schema: "Dbo"
			);
			migrationBuilder.DropColumn(
				name: "TafsilGuid2",
				table: "Acc_Pardakht",
				schema: "Dbo"
			);
			migrationBuilder.DropColumn(
				name: "TafsilGuid3",
				table: "Acc_Pardakht",
				schema: "Dbo"
			);
		}
	}
}
