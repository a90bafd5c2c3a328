/*
 * Renames the marquee message table from MarqueeMessages to Att_MarqueeMessages in the Dbo schema
 * and gives five of its columns database defaults, keeping Guid as the primary key. Up drops the
 * key, renames the table, alters the columns, then rebuilds the key under the new table's name.
 * Down runs the same steps in mirror order and removes the defaults. BuildTargetModel records the
 * entity as it stands after Up.
 */
using System;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Att_Model
{
    /// <summary>
    /// The migration id sorts after AddMarqueeMessageTable's, so it runs after the table it changes
    /// has been created.
    /// </summary>
    [DbContext(typeof(Att_ModelContext))]
    [Migration("20210628071552_AddDefValueToMarqueeMessageTable")]
    public class AddDefValueToMarqueeMessageTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The key goes first because its name belongs to the old table, and because SQL Server
            // rejects altering a column, here Guid, while it is part of a primary key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_MarqueeMessages",
                table: "MarqueeMessages",
                schema: "Dbo");

            // Only the name changes and the schema stays Dbo, so every later step in Up must use
            // Att_MarqueeMessages.
            migrationBuilder.RenameTable(
                name: "MarqueeMessages",
                schema: "Dbo",
                newName: "Att_MarqueeMessages",
                newSchema: "Dbo");

            // Each AlterColumn keeps the column's type and non-null rule and only adds a default.
            // Stored rows keep their values, and the default applies only when an INSERT leaves
            // the column out.
            migrationBuilder.AlterColumn<int>(
                name: "RepeatCount",
                table: "Att_MarqueeMessages",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "999999999",
                oldClrType: typeof(int),
                oldType: "int");

            // getdate() fills ModifiedDate with the server's current time on insert only. It does
            // not refresh the value when a row is later updated.
            migrationBuilder.AlterColumn<DateTime>(
                name: "ModifiedDate",
                table: "Att_MarqueeMessages",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "getdate()",
                oldClrType: typeof(DateTime),
                oldType: "datetime");

            migrationBuilder.AlterColumn<int>(
                name: "ForBelowVersions",
                table: "Att_MarqueeMessages",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "999999999",
                oldClrType: typeof(int),
                oldType: "int");

            migrationBuilder.AlterColumn<short>(
                name: "EnSource",
                table: "Att_MarqueeMessages",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "5",
                oldClrType: typeof(short),
                oldType: "smallint");

            // NewId() lets the server create the key for inserts that omit Guid. Altering this
            // column is possible only because the key was dropped above.
            migrationBuilder.AlterColumn<Guid>(
                name: "Guid",
                table: "Att_MarqueeMessages",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: "NewId()",
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // The key name matches the renamed table, and Down drops it by this exact name.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Att_MarqueeMessages",
                table: "Att_MarqueeMessages",
                column: "Guid",
                schema: "Dbo");
        }

        /// <summary>
        /// The column changes below use MarqueeMessages because the rename back happens before
        /// them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropPrimaryKey(
                name: "PK_Att_MarqueeMessages",
                table: "Att_MarqueeMessages",
                schema: "Dbo");

            migrationBuilder.RenameTable(
                name: "Att_MarqueeMessages",
                schema: "Dbo",
                newName: "MarqueeMessages",
                newSchema: "Dbo");

            // Setting defaultValueSql to null removes the default that Up added. Values already
            // stored are left unchanged.
            migrationBuilder.AlterColumn<int>(
                name: "RepeatCount",
                table: "MarqueeMessages",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: null,
                oldClrType: typeof(int),
                oldDefaultValueSql: "999999999");

            migrationBuilder.AlterColumn<DateTime>(
                name: "ModifiedDate",
                table: "MarqueeMessages",
                type: "datetime",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: null,
                oldClrType: typeof(DateTime),
                oldType: "datetime",
                oldDefaultValueSql: "getdate()");

            migrationBuilder.AlterColumn<int>(
                name: "ForBelowVersions",
                table: "MarqueeMessages",
                type: "int",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: null,
                oldClrType: typeof(int),
                oldDefaultValueSql: "999999999");

            migrationBuilder.AlterColumn<short>(
                name: "EnSource",
                table: "MarqueeMessages",
                type: "smallint",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: null,
                oldClrType: typeof(short),
                oldDefaultValueSql: "5");

            migrationBuilder.AlterColumn<Guid>(
                name: "Guid",
                table: "MarqueeMessages",
                type: "uniqueidentifier",
                schema: "Dbo",
                nullable: false,
                defaultValueSql: null,
                oldClrType: typeof(Guid),
                oldDefaultValueSql: "NewId()");

            // This restores the key name that AddMarqueeMessageTable created, so rolling that
            // migration back still finds what it expects.
            migrationBuilder.AddPrimaryKey(
                name: "PK_MarqueeMessages",
                table: "MarqueeMessages",
                column: "Guid",
                schema: "Dbo");
        }

        /// <summary>
        /// This snapshot must agree with Up, because later migrations are computed by comparing
        /// against it.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasDefaultSchema("Dbo")
                .HasAnnotation("ProductVersion", "3.1.10")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("JallaLio.Entities.Attendance.MarqueeMessage", b =>
            {
                // With ValueGeneratedOnAdd and a default SQL, EF Core leaves a property out of the
                // INSERT while the entity holds the CLR default, so the database default applies.
                // For example, a new message with RepeatCount 0 is stored with the column default,
                // and a deliberate 0 is handled the same way.
                b.Property<Guid>("Guid")
                    .ValueGeneratedOnAdd()
                    .HasColumnType(typeName: "uniqueidentifier")
                    .HasDefaultValueSql(sql: "NewId()");

                b.Property<short>("EnSource")
                    .ValueGeneratedOnAdd()
                    .HasColumnType(typeName: "smallint")
                    .HasDefaultValueSql(sql: "5");

                // Enable, FromDate, Message and ToDate get no default, so new rows must carry
                // their own values.
                b.Property<bool>("Enable")
                    .HasColumnType(typeName: "bit");

                b.Property<int>("ForBelowVersions")
                    .ValueGeneratedOnAdd()
                    .HasColumnType(typeName: "int")
                    .HasDefaultValueSql(sql: "999999999");

                b.Property<DateTime>("FromDate")
                    .HasColumnType(typeName: "datetime");

                b.Property<string>("Message")
                    .HasColumnType(typeName: "nvarchar(max)");

                b.Property<DateTime>("ModifiedDate")
                    .ValueGeneratedOnAdd()
                    .HasColumnType(typeName: "datetime")
                    .HasDefaultValueSql(sql: "getdate()");

                b.Property<int>("RepeatCount")
                    .ValueGeneratedOnAdd()
                    .HasColumnType(typeName: "int")
                    .HasDefaultValueSql(sql: "999999999");

                b.Property<DateTime>("ToDate")
                    .HasColumnType(typeName: "datetime");

                b.HasKey("Guid");

                // This records the renamed table, matching the RenameTable step in Up.
                b.ToTable(name: "Att_MarqueeMessages");
            });
        }
    }
}
