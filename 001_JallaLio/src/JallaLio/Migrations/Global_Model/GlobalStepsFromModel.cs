/*
 * Holds the Up() of two Global_ModelContext steps that depend on each other through two index
 * names. Global_FirstMigration creates the Acc_ tables with their indexes, Acc_CheckedSave, and
 * the three Acc_Ticket tables, building Acc_TicketPart before Acc_Ticket and Acc_Ticket before
 * Acc_TicketDet so that each foreign key names an existing table.
 * Fix_String_and_Change_double_to_decimal then works on the database that step left. It runs
 * ConnectionSqlQueries.FixStringGlobal first, then drops the unique indexes IX_Acc_Naghz_Message
 * and IX_Acc_BackupSchedule_Title. Next it alters a long run of string columns, most from nullable
 * to required with an empty-string default and a few kept nullable. Last, it recreates both
 * indexes on the altered columns.
 */
using System;
using JallaLio.AssistanceClasses;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Global_Model
{
    // The Up() of the Global_ steps whose files hold only their Down(): each is its Down() turned round,
    // with the columns the model (Global_ModelContext) gives.

    // The string columns and unique indexes as the model holds them, after the null strings are
    // emptied (ConnectionSqlQueries.FixStringGlobal). Its Acc_ twin's id.
    [DbContext(typeof(Global_ModelContext))]
    [Migration("20220403052741_Fix_String_and_Change_double_to_decimal")]
    public partial class Fix_String_and_Change_double_to_decimal : Migration
    {
        /// <summary>
        /// The order of steps matters. The string fix comes first, then the index drops, then the
        /// column alterations, and finally the index re-creation. Moving the AlterColumn calls
        /// ahead of the fix or the drops makes them fail, as noted at each step.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This call must come before the AlterColumn calls below that make columns NOT NULL.
            // SQL Server refuses that change while any row still holds NULL in the column.
            ConnectionSqlQueries.FixStringGlobal(migrationBuilder);

            // SQL Server will not alter a column that an index depends on. The unique index on
            // Acc_Naghz.Message is therefore dropped here, before Message is altered, and rebuilt
            // at the end of Up.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Naghz_Message",
                schema: "Dbo",
                table: "Acc_Naghz");

            // The index on Acc_BackupSchedule.Title is dropped for the same reason, because Title
            // is altered further down.
            migrationBuilder.DropIndex(
                name: "IX_Acc_BackupSchedule_Title",
                schema: "Dbo",
                table: "Acc_BackupSchedule");

            // Monasebat stays nullable. Since no new type is given, the column takes the model's
            // string mapping instead of the explicitly recorded nvarchar(max); for an unbounded
            // string that mapping is also nvarchar(max).
            migrationBuilder.AlterColumn<string>(
                name: "Monasebat",
                schema: "Dbo",
                table: "Global_Taghvim",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // This column is nullable before and after, the same as Monasebat.
            migrationBuilder.AlterColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Global_Taghvim",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Title becomes required. The empty-string default becomes the column's database
            // default, so an insert that leaves Title out stores an empty string instead of
            // failing.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                schema: "Dbo",
                table: "Global_PushNotifications",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Message in Global_PushNotifications is made required with the same empty-string
            // default as Title.
            migrationBuilder.AlterColumn<string>(
                name: "Message",
                schema: "Dbo",
                table: "Global_PushNotifications",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Value in Global_MetaData becomes required with an empty-string default. Any row
            // still NULL at this point makes the alteration fail.
            migrationBuilder.AlterColumn<string>(
                name: "Value",
                schema: "Dbo",
                table: "Global_MetaData",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // UserData and Password in Acc_UserInformation both become required with empty-string
            // defaults. Username, the key, is not touched.
            migrationBuilder.AlterColumn<string>(
                name: "UserData",
                schema: "Dbo",
                table: "Acc_UserInformation",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Password",
                schema: "Dbo",
                table: "Acc_UserInformation",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // UrlPath, SubDirectory and Name in Acc_UploadFile, each created as nullable
            // nvarchar(max), become required with empty-string defaults.
            migrationBuilder.AlterColumn<string>(
                name: "UrlPath",
                schema: "Dbo",
                table: "Acc_UploadFile",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "SubDirectory",
                schema: "Dbo",
                table: "Acc_UploadFile",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Name is the last of the three Acc_UploadFile string columns made required.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "Dbo",
                table: "Acc_UploadFile",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Seven Acc_News columns follow, from Title through Category. All were created as
            // nullable nvarchar(max), and all become required with an empty-string default.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "QuickText",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "PicUrl",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "MetaDescription",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "KeyWords",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "FullContent",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Category completes the Acc_News group. Every nvarchar(max) column of that table is
            // now required.
            migrationBuilder.AlterColumn<string>(
                name: "Category",
                schema: "Dbo",
                table: "Acc_News",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Message was created as nvarchar(450) so it could carry a unique index. It becomes
            // required here, and this alteration is why IX_Acc_Naghz_Message was dropped at the
            // start of Up.
            migrationBuilder.AlterColumn<string>(
                name: "Message",
                schema: "Dbo",
                table: "Acc_Naghz",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(450)",
                oldNullable: true);

            // UserDescription and Message in Acc_Log become required with empty-string defaults.
            // SerializedData, created without an explicit type, is left nullable.
            migrationBuilder.AlterColumn<string>(
                name: "UserDescription",
                schema: "Dbo",
                table: "Acc_Log",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Message",
                schema: "Dbo",
                table: "Acc_Log",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Value in Acc_LocalSetting becomes required, so each setting row must carry a value,
            // which may be empty.
            migrationBuilder.AlterColumn<string>(
                name: "Value",
                schema: "Dbo",
                table: "Acc_LocalSetting",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // FName keeps its 150-character limit while it becomes required. A name of 151
            // characters is still rejected, and a missing one now gets an empty string instead of
            // NULL.
            migrationBuilder.AlterColumn<string>(
                name: "FName",
                schema: "Dbo",
                table: "Acc_L2F",
                maxLength: 150,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(150)",
                oldMaxLength: 150,
                oldNullable: true);

            // The four Acc_HyperLink columns here (Title, Target, Style and Category) stay
            // nullable. Only their recorded type changes to the model's mapping.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                schema: "Dbo",
                table: "Acc_HyperLink",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Target",
                schema: "Dbo",
                table: "Acc_HyperLink",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Style",
                schema: "Dbo",
                table: "Acc_HyperLink",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Category",
                schema: "Dbo",
                table: "Acc_HyperLink",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // FileName and SubDirectory in Acc_FileInfoReTryDownload become required. Url, Title
            // and Description, created without an explicit type, are not altered.
            migrationBuilder.AlterColumn<string>(
                name: "SubDirectory",
                schema: "Dbo",
                table: "Acc_FileInfoReTryDownload",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "FileName",
                schema: "Dbo",
                table: "Acc_FileInfoReTryDownload",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // The same two columns in Acc_FileInfo become required. Url and the other untyped
            // string columns of that table stay nullable.
            migrationBuilder.AlterColumn<string>(
                name: "SubDirectory",
                schema: "Dbo",
                table: "Acc_FileInfo",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "FileName",
                schema: "Dbo",
                table: "Acc_FileInfo",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Source, Destination and Description in Acc_Desc stay nullable, as they were when the
            // table was created.
            migrationBuilder.AlterColumn<string>(
                name: "Source",
                schema: "Dbo",
                table: "Acc_Desc",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Destination",
                schema: "Dbo",
                table: "Acc_Desc",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Acc_Desc",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // The Acc_ContactUs run alters exactly the 23 columns that Global_FirstMigration
            // created as nullable nvarchar(max), making each required with an empty-string
            // default. SerializedData, DeliveryMessage, DeliveryShortMessage and HostRefrenced
            // were created without a type and are left nullable.
            migrationBuilder.AlterColumn<string>(
                name: "Zip",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "WebSite",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Tel2",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Tel",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Tahsilat",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Subject",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Shoghl",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Shahrestan",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Senf",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "SabegheKari",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Ostan",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Name in Acc_ContactUs follows the same rule as the rest of the run: it becomes
            // required with an empty-string default.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "NahveAshnaee",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Mob2",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Mob",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Message",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Ip",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Fax",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Family",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Email is altered in the same way as the other Acc_ContactUs columns, so a contact
            // row saved without an email now stores an empty string.
            migrationBuilder.AlterColumn<string>(
                name: "Email",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "CodeMeli",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Address",
                schema: "Dbo",
                table: "Acc_ContactUs",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Username and Password in Acc_BackupSettings become required with empty-string
            // defaults.
            migrationBuilder.AlterColumn<string>(
                name: "Username",
                schema: "Dbo",
                table: "Acc_BackupSettings",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Password",
                schema: "Dbo",
                table: "Acc_BackupSettings",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // Title was created as nvarchar(450) to fit under its unique index. Making it required
            // is why IX_Acc_BackupSchedule_Title was dropped at the start of Up.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                schema: "Dbo",
                table: "Acc_BackupSchedule",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(450)",
                oldNullable: true);

            // ConnectionString and BackupPath in Acc_BackupSchedule become required with
            // empty-string defaults.
            migrationBuilder.AlterColumn<string>(
                name: "ConnectionString",
                schema: "Dbo",
                table: "Acc_BackupSchedule",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "BackupPath",
                schema: "Dbo",
                table: "Acc_BackupSchedule",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // URL, Path and Message in Acc_BackupLog become required. FileName, created without an
            // explicit type, keeps its nullable column.
            migrationBuilder.AlterColumn<string>(
                name: "URL",
                schema: "Dbo",
                table: "Acc_BackupLog",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Path",
                schema: "Dbo",
                table: "Acc_BackupLog",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Message",
                schema: "Dbo",
                table: "Acc_BackupLog",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // The index is rebuilt as unique without the [Message] IS NOT NULL filter it had at
            // creation. That filter only let several NULL messages coexist, and Message can no
            // longer be NULL. An empty string counts as a value, so if two rows are left with an
            // empty Message, building this index fails.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Naghz_Message",
                schema: "Dbo",
                table: "Acc_Naghz",
                column: "Message",
                unique: true);

            // Title gets the same unfiltered unique index. Two schedules with the same Title,
            // including two empty ones, make this step fail.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BackupSchedule_Title",
                schema: "Dbo",
                table: "Acc_BackupSchedule",
                column: "Title",
                unique: true);
        }
    }

    // The tables its Down() drops: those the model still maps as the model holds them, with the string
    // columns Fix_String_and_Change_double_to_decimal alters as they stood before it; Acc_CheckedSave under
    // its first name (the model's Global_CheckedSave); the ticket tables as 040's ticket entities map them.
    [DbContext(typeof(Global_ModelContext))]
    [Migration("20210408102244_Global_FirstMigration")]
    public partial class Global_FirstMigration : Migration
    {
        /// <summary>
        /// Up expects the Dbo schema to exist when it runs, because every table here is created in
        /// it. The indexes follow the tables they cover, and Acc_CheckedSave and the ticket tables
        /// are created after those indexes.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This table is keyed by Id rather than Guid. DPId and FileId get plain non-unique
            // indexes below but no foreign keys. RetryCount is smallint, and TotalCrc is bigint.
            migrationBuilder.CreateTable(
                name: "Acc_BackupLog",
                schema: "Dbo",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    DPId = table.Column<Guid>(nullable: false),
                    FileId = table.Column<Guid>(nullable: false),
                    URL = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LastBackup = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<int>(nullable: false),
                    LastStateChange = table.Column<DateTime>(type: "datetime", nullable: false),
                    Path = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Message = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RetryCount = table.Column<short>(nullable: false),
                    TotalCrc = table.Column<long>(nullable: false),
                    BackupType = table.Column<int>(nullable: false),
                    IsDelete = table.Column<bool>(nullable: false),
                    FileName = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BackupLog", x => x.Id);
                });

            // Title is nvarchar(450) so it can carry the unique index created below. SQL Server
            // limits an index key to 900 bytes, and 450 two-byte characters fill that exactly.
            // Houre and BackupType are int.
            migrationBuilder.CreateTable(
                name: "Acc_BackupSchedule",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Title = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    ConnectionString = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    BackupType = table.Column<int>(nullable: false),
                    Houre = table.Column<int>(nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime", nullable: false),
                    BackupPath = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BackupSchedule", x => x.Guid);
                });

            // Id is an identity column with seed 1 and increment 1, so the database numbers rows
            // 1, 2, 3 and so on. Inserts therefore leave Id for the database to fill.
            migrationBuilder.CreateTable(
                name: "Acc_BackupSettings",
                schema: "Dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Username = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Password = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Startup = table.Column<bool>(nullable: false),
                    Zip = table.Column<bool>(nullable: false),
                    RememberMe = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BackupSettings", x => x.Id);
                });

            // ParentId is required but not a foreign key, so the database does not check it.
            // DayOfWeek is stored as int.
            migrationBuilder.CreateTable(
                name: "Acc_BackupTime",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    ParentId = table.Column<Guid>(nullable: false),
                    DayOfWeek = table.Column<int>(nullable: false),
                    DateTime = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_BackupTime", x => x.Guid);
                });

            // Guid is the key, while Id and ReferencedId are plain int columns with no identity
            // and no uniqueness, so two rows may share an Id. DateBirth and DeliveryDate are the
            // only nullable datetime columns here.
            migrationBuilder.CreateTable(
                name: "Acc_ContactUs",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Id = table.Column<int>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Address = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CodeMeli = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DateBirth = table.Column<DateTime>(type: "datetime", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Email = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Family = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Fax = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Jensiat = table.Column<bool>(nullable: false),
                    Message = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Mob = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Mob2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NahveAshnaee = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Ostan = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SabegheKari = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Senf = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Shahrestan = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Shoghl = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Subject = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Tahsilat = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Tel = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Tel2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Type = table.Column<short>(nullable: false),
                    WebSite = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Zip = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Ip = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ReferencedId = table.Column<int>(nullable: false),
                    SerializedData = table.Column<string>(nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                    Status = table.Column<bool>(nullable: false),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_ContactUs", x => x.Guid);
                });

            // Section, SourceType, DestinationType and ServerStatus are smallint. ServerStatus
            // also gets a non-unique index further down.
            migrationBuilder.CreateTable(
                name: "Acc_Desc",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Section = table.Column<short>(nullable: false),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SourceType = table.Column<short>(nullable: false),
                    Source = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DestinationType = table.Column<short>(nullable: false),
                    Destination = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Desc", x => x.Guid);
                });

            // FileContent is binary and nullable, so the file's bytes can be stored in the row or
            // left out. Title is capped at 500 characters, while the retry table's Title has no
            // limit. Modified gets an index below.
            migrationBuilder.CreateTable(
                name: "Acc_FileInfo",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Crc = table.Column<long>(nullable: false),
                    FileLen = table.Column<long>(nullable: false),
                    FileName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Part = table.Column<short>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    EntityGuid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Url = table.Column<string>(nullable: true),
                    SubDirectory = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FileContent = table.Column<byte[]>(nullable: true),
                    CompressMode = table.Column<int>(nullable: false),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                    MetaData = table.Column<string>(nullable: true),
                    Title = table.Column<string>(maxLength: 500, nullable: true),
                    Description = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_FileInfo", x => x.Guid);
                });

            // ReTryCount and Modified are both indexed below, so both columns can be filtered by
            // index. NextTryCount is a required datetime.
            migrationBuilder.CreateTable(
                name: "Acc_FileInfoReTryDownload",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Crc = table.Column<long>(nullable: false),
                    FileLen = table.Column<long>(nullable: false),
                    FileName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Part = table.Column<short>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    EntityGuid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Url = table.Column<string>(nullable: true),
                    SubDirectory = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ReTryCount = table.Column<int>(nullable: false),
                    NextTryCount = table.Column<DateTime>(type: "datetime", nullable: false),
                    Title = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_FileInfoReTryDownload", x => x.Guid);
                });

            // Order is an SQL keyword, so the SQL that Entity Framework generates brackets this
            // column name, and hand-written queries against this table must bracket it too. Order
            // is smallint; ParentGuid is required but has no foreign key.
            migrationBuilder.CreateTable(
                name: "Acc_HyperLink",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Category = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Enable = table.Column<bool>(nullable: false),
                    Icon = table.Column<string>(nullable: true),
                    Order = table.Column<short>(nullable: false),
                    ParentGuid = table.Column<Guid>(nullable: false),
                    Style = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Target = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Title = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Url = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_HyperLink", x => x.Guid);
                });

            // LName is required and capped at 150 characters, and it carries the table's unique
            // clustered index below. FName has the same limit but starts out nullable.
            migrationBuilder.CreateTable(
                name: "Acc_L2F",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    LName = table.Column<string>(maxLength: 150, nullable: false),
                    FName = table.Column<string>(type: "nvarchar(150)", maxLength: 150, nullable: true),
                    Status = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is declared nonclustered because SQL Server allows only one
                    // clustered index per table, and that place goes to the unique LName index
                    // created below.
                    table.PrimaryKey("PK_Acc_L2F", x => x.Guid)
                        .Annotation("SqlServer:Clustered", false);
                });

            // The table is keyed by the string Key, so each setting name can be stored only once.
            // IsDisposed is its only non-string column.
            migrationBuilder.CreateTable(
                name: "Acc_LocalSetting",
                schema: "Dbo",
                columns: table => new
                {
                    Key = table.Column<string>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Value = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_LocalSetting", x => x.Key);
                });

            // LogPart is smallint and DateM a required datetime. Message and UserDescription are
            // later made required, while SerializedData stays nullable.
            migrationBuilder.CreateTable(
                name: "Acc_Log",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false),
                    Message = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserDescription = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LogPart = table.Column<short>(nullable: false),
                    SerializedData = table.Column<string>(nullable: true),
                    IsDisposed = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Log", x => x.Guid);
                });

            // Message is nvarchar(450) and nullable. The length keeps it within index-key limits,
            // and the nullability is why its unique index below is filtered.
            migrationBuilder.CreateTable(
                name: "Acc_Naghz",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Message = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Count = table.Column<short>(nullable: false),
                    Status = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Naghz", x => x.Guid);
                });

            // Type is int here, unlike the smallint Type of Acc_ContactUs. All seven text columns
            // begin as nullable nvarchar(max).
            migrationBuilder.CreateTable(
                name: "Acc_News",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    IsDisposed = table.Column<bool>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    Category = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false),
                    FullContent = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    KeyWords = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MetaDescription = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PicUrl = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    QuickText = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Title = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Type = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_News", x => x.Guid);
                });

            // This table is keyed by Id, while Guid is a separate column with a non-unique index
            // below, so two rows may share a Guid. PartCount, PartSent, MinChunk and MaxChunk are
            // int.
            migrationBuilder.CreateTable(
                name: "Acc_UploadFile",
                schema: "Dbo",
                columns: table => new
                {
                    Id = table.Column<Guid>(nullable: false),
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Crc = table.Column<long>(nullable: false),
                    FileManagementParts = table.Column<short>(nullable: false),
                    MinChunk = table.Column<int>(nullable: false),
                    MaxChunk = table.Column<int>(nullable: false),
                    UrlPath = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PartCount = table.Column<int>(nullable: false),
                    PartSent = table.Column<int>(nullable: false),
                    SubDirectory = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RetryCount = table.Column<short>(nullable: false),
                    EntityGuid = table.Column<Guid>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    InsertTime = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_UploadFile", x => x.Id);
                });

            // Order, a bigint identity, is the primary key, so the database numbers parts as they
            // are inserted. FileId and Guid get non-unique indexes below without foreign keys.
            migrationBuilder.CreateTable(
                name: "Acc_UploadFilePart",
                schema: "Dbo",
                columns: table => new
                {
                    Order = table.Column<long>(nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    FileId = table.Column<Guid>(nullable: false),
                    Bytes = table.Column<byte[]>(nullable: true),
                    RetryCount = table.Column<short>(nullable: false),
                    IsSent = table.Column<bool>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    NextTry = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_UploadFilePart", x => x.Order);
                });

            // The table is keyed by the string Username, so each username exists once. Password
            // and UserData are later made required.
            migrationBuilder.CreateTable(
                name: "Acc_UserInformation",
                schema: "Dbo",
                columns: table => new
                {
                    Username = table.Column<string>(nullable: false),
                    Password = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UserData = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_UserInformation", x => x.Username);
                });

            // Every index from here to the filtered ones is non-unique, except the LName index.
            // None of the indexed columns carries a foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BackupLog_DPId",
                schema: "Dbo",
                table: "Acc_BackupLog",
                column: "DPId");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_BackupLog_FileId",
                schema: "Dbo",
                table: "Acc_BackupLog",
                column: "FileId");

            // ServerStatus is indexed here for Acc_Desc. The three Acc_Ticket tables get the same
            // kind of index at the end of Up.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Desc_ServerStatus",
                schema: "Dbo",
                table: "Acc_Desc",
                column: "ServerStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_FileInfo_Modified",
                schema: "Dbo",
                table: "Acc_FileInfo",
                column: "Modified");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_FileInfoReTryDownload_Modified",
                schema: "Dbo",
                table: "Acc_FileInfoReTryDownload",
                column: "Modified");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_FileInfoReTryDownload_ReTryCount",
                schema: "Dbo",
                table: "Acc_FileInfoReTryDownload",
                column: "ReTryCount");

            // This clustered unique index is possible only because PK_Acc_L2F above is
            // nonclustered. Rows are stored in LName order, and a repeated LName is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_L2F_LName",
                schema: "Dbo",
                table: "Acc_L2F",
                column: "LName",
                unique: true)
                .Annotation("SqlServer:Clustered", true);

            migrationBuilder.CreateIndex(
                name: "IX_Acc_UploadFile_Guid",
                schema: "Dbo",
                table: "Acc_UploadFile",
                column: "Guid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_UploadFilePart_FileId",
                schema: "Dbo",
                table: "Acc_UploadFilePart",
                column: "FileId");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_UploadFilePart_Guid",
                schema: "Dbo",
                table: "Acc_UploadFilePart",
                column: "Guid");

            // The index is unique but filtered to non-NULL values, so any number of rows may have
            // a NULL Message while non-NULL messages must all differ. Entity Framework adds this
            // filter for a unique index on a nullable column, and the string-fix step rebuilds the
            // index without it.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Naghz_Message",
                schema: "Dbo",
                table: "Acc_Naghz",
                column: "Message",
                unique: true,
                filter: "[Message] IS NOT NULL");

            // The same filtered rule applies here: many schedules may have a NULL Title, but two
            // equal non-NULL titles are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BackupSchedule_Title",
                schema: "Dbo",
                table: "Acc_BackupSchedule",
                column: "Title",
                unique: true,
                filter: "[Title] IS NOT NULL");

            // IsDebit is a required bool, ReportType is smallint, and EntityGuid and DetailGuid
            // are required but have no foreign keys.
            migrationBuilder.CreateTable(
                name: "Acc_CheckedSave",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(type: "datetime", nullable: false),
                    EntityGuid = table.Column<Guid>(nullable: false),
                    DetailGuid = table.Column<Guid>(nullable: false),
                    IsDebit = table.Column<bool>(nullable: false),
                    ReportType = table.Column<short>(nullable: false),
                    DateM = table.Column<DateTime>(type: "datetime", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_CheckedSave", x => x.Guid);
                });

            // This table is created before Acc_Ticket because
            // FK_Acc_Ticket_Acc_TicketPart_PartGuid refers to it. Its DateTime columns carry no
            // explicit type, so they take the provider's default DateTime mapping (datetime2 on
            // SQL Server) rather than the datetime used by the Acc_ tables above.
            migrationBuilder.CreateTable(
                name: "Acc_TicketPart",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    ParentGuid = table.Column<Guid>(nullable: false),
                    Desc = table.Column<string>(nullable: true),
                    Status = table.Column<bool>(nullable: false),
                    Index = table.Column<short>(nullable: false),
                    SourceType = table.Column<short>(nullable: false),
                    Source = table.Column<string>(nullable: true),
                    DestinationType = table.Column<short>(nullable: false),
                    Destination = table.Column<string>(nullable: true),
                    SerializedData = table.Column<string>(nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                    MetaData = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // Guid alone keys the part. ParentGuid is a plain required column, so part
                    // nesting is not checked by the database.
                    table.PrimaryKey("PK_Acc_TicketPart", x => x.Guid);
                });

            // This table sits between Acc_TicketPart, which its PartGuid must name, and
            // Acc_TicketDet, whose MasterGuid names it. TicketStatus and ServerStatus are
            // smallint, and the datetimes use the provider default like those of Acc_TicketPart.
            migrationBuilder.CreateTable(
                name: "Acc_Ticket",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    SourceType = table.Column<short>(nullable: false),
                    Source = table.Column<string>(nullable: true),
                    Title = table.Column<string>(nullable: true),
                    DateM = table.Column<DateTime>(nullable: false),
                    Desc = table.Column<string>(nullable: true),
                    PartGuid = table.Column<Guid>(nullable: false),
                    DestinationType = table.Column<short>(nullable: false),
                    Destination = table.Column<string>(nullable: true),
                    TicketStatus = table.Column<short>(nullable: false),
                    SerializedData = table.Column<string>(nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                    SecondSide = table.Column<string>(nullable: true),
                    DescSecondSide = table.Column<string>(nullable: true),
                    Modified = table.Column<DateTime>(nullable: false),
                    Status = table.Column<bool>(nullable: false),
                    LastConversation = table.Column<string>(nullable: true),
                    MetaData = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_Ticket", x => x.Guid);
                    // With Restrict, deleting a part that any ticket still uses is refused, and
                    // the ticket must be moved or removed first.
                    table.ForeignKey(
                        name: "FK_Acc_Ticket_Acc_TicketPart_PartGuid",
                        column: x => x.PartGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_TicketPart",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // InsertDate and DateM are required, NextDateM is nullable, and Seen is a required
            // bool. Like the other Acc_Ticket tables, its datetimes have no explicit type.
            migrationBuilder.CreateTable(
                name: "Acc_TicketDet",
                schema: "Dbo",
                columns: table => new
                {
                    Guid = table.Column<Guid>(nullable: false),
                    Modified = table.Column<DateTime>(nullable: false),
                    Seen = table.Column<bool>(nullable: false),
                    MasterGuid = table.Column<Guid>(nullable: false),
                    InsertDate = table.Column<DateTime>(nullable: false),
                    Destination = table.Column<string>(nullable: true),
                    DateM = table.Column<DateTime>(nullable: false),
                    SourceType = table.Column<short>(nullable: false),
                    Source = table.Column<string>(nullable: true),
                    SourceName = table.Column<string>(nullable: true),
                    Desc = table.Column<string>(nullable: true),
                    NextDateM = table.Column<DateTime>(nullable: true),
                    DestinationType = table.Column<short>(nullable: false),
                    SerializedData = table.Column<string>(nullable: true),
                    ServerStatus = table.Column<short>(nullable: false),
                    DeliveryDate = table.Column<DateTime>(nullable: true),
                    DeliveryId = table.Column<int>(nullable: false),
                    DeliveryMessage = table.Column<string>(nullable: true),
                    DeliveryShortMessage = table.Column<string>(nullable: true),
                    HostRefrenced = table.Column<string>(nullable: true),
                    MetaData = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Acc_TicketDet", x => x.Guid);
                    // Restrict refuses to delete a ticket while any detail row still names it.
                    // Removing a ticket means deleting its details first.
                    table.ForeignKey(
                        name: "FK_Acc_TicketDet_Acc_Ticket_MasterGuid",
                        column: x => x.MasterGuid,
                        principalSchema: "Dbo",
                        principalTable: "Acc_Ticket",
                        principalColumn: "Guid",
                        onDelete: ReferentialAction.Restrict);
                });

            // PartGuid and MasterGuid get indexes for their foreign keys. The ServerStatus indexes
            // on the three ticket tables let rows be filtered by that smallint without a scan.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Ticket_PartGuid",
                schema: "Dbo",
                table: "Acc_Ticket",
                column: "PartGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_Ticket_ServerStatus",
                schema: "Dbo",
                table: "Acc_Ticket",
                column: "ServerStatus");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TicketDet_MasterGuid",
                schema: "Dbo",
                table: "Acc_TicketDet",
                column: "MasterGuid");

            migrationBuilder.CreateIndex(
                name: "IX_Acc_TicketDet_ServerStatus",
                schema: "Dbo",
                table: "Acc_TicketDet",
                column: "ServerStatus");

            // This is the last index of the step. Acc_TicketPart has no foreign key of its own, so
            // ServerStatus is its only indexed column besides the key.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_TicketPart_ServerStatus",
                schema: "Dbo",
                table: "Acc_TicketPart",
                column: "ServerStatus");
        }
    }
}
