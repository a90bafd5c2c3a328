/*
 * Rolls a SQL Server schema back through EF Core's migration builder. It first drops two unique
 * indexes, then redefines many text columns in the Dbo schema as nullable nvarchar, and finally
 * recreates the same two indexes. The order matters because SQL Server will not alter a column
 * while an index still uses it, so Acc_Naghz.Message and Acc_BackupSchedule.Title must lose their
 * indexes before their types change. Those two columns go to nvarchar(450) rather than
 * nvarchar(max) so they can serve as index keys again, since an nvarchar(max) column cannot be an
 * index key column. Every step is queued on the one MigrationBuilder passed in, and EF Core emits
 * the SQL in the order the calls are made.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace JallaLio.Migrations.Global_Model
{
    public partial class Fix_String_and_Change_double_to_decimal : Migration
    {
        /// <summary>
        /// EF Core runs Down when the database is moved back past this migration. Each AlterColumn
        /// here states only the target store type, the nullability and, in one case, a length.
        /// oldClrType is string in every call, so no column changes its CLR type and no value is
        /// converted between .NET types.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping IX_Acc_Naghz_Message first frees the Message column. SQL Server raises an
            // error on ALTER COLUMN for a column that an index references, so without this drop
            // the later change to Acc_Naghz.Message would fail and the rollback would stop there.
            migrationBuilder.DropIndex(
                name: "IX_Acc_Naghz_Message",
                table: "Acc_Naghz",
                schema: "Dbo");

            // The same applies to Acc_BackupSchedule.Title and its unique index. The drop names
            // schema Dbo, the schema the index is recreated in at the end, so both calls refer to
            // the same object.
            migrationBuilder.DropIndex(
                name: "IX_Acc_BackupSchedule_Title",
                table: "Acc_BackupSchedule",
                schema: "Dbo");

            // From here on, each call redefines one text column as nullable. nvarchar(max) removes
            // a fixed character limit, and nullable: true keeps existing NULLs valid, so no
            // default value is needed. Global_Taghvim gets Monasebat and Description this way.
            migrationBuilder.AlterColumn<string>(
                name: "Monasebat",
                table: "Global_Taghvim",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Global_Taghvim",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Neither Title nor Message in Global_PushNotifications is indexed in this method, so
            // they need no drop and recreate pair around them.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Global_PushNotifications",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Message",
                table: "Global_PushNotifications",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Global_MetaData has a single affected column, Value, changed the same way.
            migrationBuilder.AlterColumn<string>(
                name: "Value",
                table: "Global_MetaData",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // The calls are independent of one another. Each ALTER COLUMN touches only its own
            // column, so the order among unindexed columns of one table carries no dependency;
            // UserData and Password here could swap places.
            migrationBuilder.AlterColumn<string>(
                name: "UserData",
                table: "Acc_UserInformation",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Password",
                table: "Acc_UserInformation",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_UploadFile has three columns, UrlPath, SubDirectory and Name, all set to
            // unbounded nullable text.
            migrationBuilder.AlterColumn<string>(
                name: "UrlPath",
                table: "Acc_UploadFile",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "SubDirectory",
                table: "Acc_UploadFile",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_UploadFile",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_TicketPart, Acc_TicketDet and Acc_Ticket follow one after another. They share
            // Source, Destination and Desc, which each table must change separately because a
            // column change is scoped to one table. Acc_TicketPart adds Name here.
            migrationBuilder.AlterColumn<string>(
                name: "Source",
                table: "Acc_TicketPart",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_TicketPart",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Destination",
                table: "Acc_TicketPart",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Desc",
                table: "Acc_TicketPart",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_TicketDet adds SourceName to the shared Source, Destination and Desc columns.
            migrationBuilder.AlterColumn<string>(
                name: "SourceName",
                table: "Acc_TicketDet",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Source",
                table: "Acc_TicketDet",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Destination",
                table: "Acc_TicketDet",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Desc",
                table: "Acc_TicketDet",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_Ticket adds Title and LastConversation to the shared set.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Acc_Ticket",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Source",
                table: "Acc_Ticket",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "LastConversation",
                table: "Acc_Ticket",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Destination",
                table: "Acc_Ticket",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Desc",
                table: "Acc_Ticket",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // All seven affected Acc_News columns, from Title to Category, become nvarchar(max).
            // This includes FullContent, which holds the longest text of the group by name only;
            // the code treats it like the rest.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "QuickText",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "PicUrl",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "MetaDescription",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "KeyWords",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "FullContent",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Category",
                table: "Acc_News",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_Naghz.Message is an exception. It goes to nvarchar(450), not max, because the
            // unique index recreated at the end uses it as its key, and 450 two-byte characters
            // fit in a 900-byte key. If any stored Message is longer than 450 characters, SQL
            // Server rejects this ALTER instead of truncating the value.
            migrationBuilder.AlterColumn<string>(
                name: "Message",
                table: "Acc_Naghz",
                type: "nvarchar(450)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_Log has two unindexed columns, UserDescription and Message, widened to
            // nvarchar(max). Acc_Log.Message is a different column from Acc_Naghz.Message above
            // and carries no index here.
            migrationBuilder.AlterColumn<string>(
                name: "UserDescription",
                table: "Acc_Log",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Message",
                table: "Acc_Log",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_LocalSetting.Value is changed alone, matching Global_MetaData.Value earlier.
            migrationBuilder.AlterColumn<string>(
                name: "Value",
                table: "Acc_LocalSetting",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_L2F.FName is the only column given an explicit length. type nvarchar(150) and
            // maxLength 150 agree, and oldMaxLength 150 records the same length as before, so the
            // length does not change. The statement still sets the column to nullable
            // nvarchar(150).
            migrationBuilder.AlterColumn<string>(
                name: "FName",
                table: "Acc_L2F",
                type: "nvarchar(150)",
                maxLength: 150,
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 150);

            // Acc_HyperLink has four columns, Title, Target, Style and Category, each set to
            // nullable nvarchar(max).
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Acc_HyperLink",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Target",
                table: "Acc_HyperLink",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Style",
                table: "Acc_HyperLink",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Category",
                table: "Acc_HyperLink",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_FileInfoReTryDownload and Acc_FileInfo below have the same pair of columns,
            // SubDirectory and FileName, and both tables get the same treatment.
            migrationBuilder.AlterColumn<string>(
                name: "SubDirectory",
                table: "Acc_FileInfoReTryDownload",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "FileName",
                table: "Acc_FileInfoReTryDownload",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_FileInfo gets the same pair of changes as the retry table above.
            migrationBuilder.AlterColumn<string>(
                name: "SubDirectory",
                table: "Acc_FileInfo",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "FileName",
                table: "Acc_FileInfo",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_Desc has three columns, Source, Destination and Description.
            migrationBuilder.AlterColumn<string>(
                name: "Source",
                table: "Acc_Desc",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Destination",
                table: "Acc_Desc",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Acc_Desc",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_ContactUs has the longest run: twenty-three columns from Zip down to Address,
            // each in its own call with identical settings. Adding or removing one means touching
            // only its block.
            migrationBuilder.AlterColumn<string>(
                name: "Zip",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "WebSite",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Tel2",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Tel",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Tahsilat",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Subject",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Shoghl",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Shahrestan",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Senf",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "SabegheKari",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Ostan",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Name here belongs to Acc_ContactUs. The table argument, not the column name, tells
            // it apart from the Name columns of Acc_UploadFile and Acc_TicketPart.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "NahveAshnaee",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Mob2",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Mob",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Message in Acc_ContactUs is unindexed like Acc_Log.Message, so it goes to
            // nvarchar(max) while Acc_Naghz.Message stays bounded.
            migrationBuilder.AlterColumn<string>(
                name: "Message",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Ip",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Fax",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Family",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Email",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Description",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "CodeMeli",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Address",
                table: "Acc_ContactUs",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_BackupSettings has two columns, Username and Password, both changed to nullable
            // nvarchar(max).
            migrationBuilder.AlterColumn<string>(
                name: "Username",
                table: "Acc_BackupSettings",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Password",
                table: "Acc_BackupSettings",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_BackupSchedule.Title goes to nvarchar(450) for the same reason as
            // Acc_Naghz.Message: the unique index recreated last uses it as its key. This call
            // must come after the drop at the top and before the create at the end. A stored Title
            // longer than 450 characters makes this ALTER fail.
            migrationBuilder.AlterColumn<string>(
                name: "Title",
                table: "Acc_BackupSchedule",
                type: "nvarchar(450)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // ConnectionString and BackupPath share the table with Title but are not part of its
            // index, so they can be unbounded.
            migrationBuilder.AlterColumn<string>(
                name: "ConnectionString",
                table: "Acc_BackupSchedule",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "BackupPath",
                table: "Acc_BackupSchedule",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // Acc_BackupLog's URL, Path and Message are the last column changes before the indexes
            // are rebuilt.
            migrationBuilder.AlterColumn<string>(
                name: "URL",
                table: "Acc_BackupLog",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Path",
                table: "Acc_BackupLog",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            migrationBuilder.AlterColumn<string>(
                name: "Message",
                table: "Acc_BackupLog",
                type: "nvarchar(max)",
                schema: "Dbo",
                nullable: true,
                oldClrType: typeof(string));

            // This recreates the unique index on Acc_Naghz.Message. The filter limits uniqueness
            // to non-NULL rows, so any number of rows may have a NULL Message, while two rows with
            // the same non-NULL text are rejected. If duplicates exist when this runs, creating
            // the index fails.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_Naghz_Message",
                schema: "Dbo",
                table: "Acc_Naghz",
                column: "Message",
                unique: true,
                filter: "[Message] IS NOT NULL");

            // The same filtered unique index is rebuilt on Acc_BackupSchedule.Title. Title must
            // already be nvarchar(450) here, because an nvarchar(max) column cannot be an index
            // key.
            migrationBuilder.CreateIndex(
                name: "IX_Acc_BackupSchedule_Title",
                schema: "Dbo",
                table: "Acc_BackupSchedule",
                column: "Title",
                unique: true,
                filter: "[Title] IS NOT NULL");
        }
    }
}
