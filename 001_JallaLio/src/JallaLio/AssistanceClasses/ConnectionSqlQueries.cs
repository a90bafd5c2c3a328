/*
 * Queues raw T-SQL data-repair statements on an Entity Framework Core MigrationBuilder.
 * MigrationBuilder.Sql only appends an operation, so nothing runs until the migration that owns
 * the builder is applied, and the statements then run in the order they were appended. Each of the
 * four static methods wraps its appends in a try/catch that passes any exception to
 * WebErrorLog.Instance.StartLog without rethrowing. Two methods replace NULL text values with '',
 * one over Acc_ tables and one over Global_ tables plus a separate set of Acc_ tables; one
 * rebuilds Acc_PrdTechnical from the T1 to T8 columns of Acc_Product; one recomputes DateUtc
 * columns from local dates using the server's current UTC offset. The methods share no state, and
 * blanking T1 to T8 does not change which values the rebuild copies, because the rebuild skips
 * both NULL and ''.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using PacketParser.Entities;
namespace JallaLio.AssistanceClasses
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing carries over between calls. A migration
    /// passes its own builder to whichever methods it needs, and the statements land in that
    /// builder's operation list in call order.
    /// </summary>
    public class ConnectionSqlQueries
    {
        /// <summary>
        /// Turns NULL into the empty string across many text columns of the Acc_ tables, so code
        /// reading those columns afterwards gets '' rather than NULL. Every statement except the
        /// Slug and Sku ones writes ''. Every statement filters on IS NULL, so applying it a second
        /// time matches no rows, and rows that already hold text are left as they are.
        /// </summary>
        public static void FixStringAccountnig(MigrationBuilder migrationBuilder)
        {
            // The try covers only appending statements to the builder, which is where a null
            // builder would throw a NullReferenceException. SQL errors raised while the statements
            // execute, such as an unknown table or column, happen later when the migration is
            // applied and do not reach this catch.
            try
            {

                // Example: an Acc_VisitorArea row whose Description is NULL becomes ''. A row
                // holding 'x' does not match the WHERE and keeps 'x'.
                migrationBuilder.Sql("Update Acc_VisitorArea Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Visit Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ViewCheckSh Set PardakhtDesc='' Where PardakhtDesc is null");
                migrationBuilder.Sql("Update Acc_ViewCheckSh Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_ViewCheckSh Set CustomerFullName='' Where CustomerFullName is null");
                migrationBuilder.Sql("Update Acc_ViewCheckSh Set BankName='' Where BankName is null");
                migrationBuilder.Sql("Update Acc_ViewCheckM Set Place='' Where Place is null");
                migrationBuilder.Sql("Update Acc_ViewCheckM Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_ViewCheckM Set HesabNum='' Where HesabNum is null");
                migrationBuilder.Sql("Update Acc_ViewCheckM Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ViewCheckM Set DateToPlace='' Where DateToPlace is null");
                migrationBuilder.Sql("Update Acc_ViewCheckM Set BankName='' Where BankName is null");
                migrationBuilder.Sql("Update Acc_Vam Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_UserAcc Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_UserAcc Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Mavad Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Hazine Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Formula_Mavad Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Formula_Hazine Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Formula_Export Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Formula Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_Tolid_Formula Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid_Export Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tolid Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_TafsilSelectedDetails Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_TafsilSelected Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_TafsilSelected Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_TafsilSelected Set Code='' Where Code is null");
                migrationBuilder.Sql("Update Acc_TafsilNumbers Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_TafsilGroup Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_TafsilGroup Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Tafsil Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Tafsil Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_SuggestedBank Set ShobeCode='' Where ShobeCode is null");
                migrationBuilder.Sql("Update Acc_SuggestedBank Set BankName='' Where BankName is null");
                migrationBuilder.Sql("Update Acc_SuggestedBank Set AccountNo='' Where AccountNo is null");
                migrationBuilder.Sql("Update Acc_ShortCut Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_ShortCut Set Func='' Where Func is null");
                migrationBuilder.Sql("Update Acc_ShortCut Set FormName='' Where FormName is null");
                migrationBuilder.Sql("Update Acc_ShortCut Set ForeColor='' Where ForeColor is null");
                migrationBuilder.Sql("Update Acc_ShortCut Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ShortCut Set BackColor='' Where BackColor is null");
                migrationBuilder.Sql("Update Acc_SanadPrint Set Tel='' Where Tel is null");
                migrationBuilder.Sql("Update Acc_SanadPrint Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_SanadPrint Set Mob='' Where Mob is null");
                migrationBuilder.Sql("Update Acc_SanadPrint Set Address='' Where Address is null");
                migrationBuilder.Sql("Update Acc_SanadDet Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Sanad Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ResidStatus Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Resid Set Problems='' Where Problems is null");
                migrationBuilder.Sql("Update Acc_Resid Set PrdSerial='' Where PrdSerial is null");
                migrationBuilder.Sql("Update Acc_Resid Set PrdModel='' Where PrdModel is null");
                migrationBuilder.Sql("Update Acc_Resid Set PrdColor='' Where PrdColor is null");
                migrationBuilder.Sql("Update Acc_Resid Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Resid Set Darkhast='' Where Darkhast is null");
                migrationBuilder.Sql("Update Acc_ReceptionNaghd Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ReceptionHavale Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_ReceptionHavale Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ReceptionCheck Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_ReceptionCheck Set HesabNum='' Where HesabNum is null");
                migrationBuilder.Sql("Update Acc_ReceptionCheck Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ReceptionCheck Set BankName='' Where BankName is null");
                migrationBuilder.Sql("Update Acc_Reception Set FullName='' Where FullName is null");
                migrationBuilder.Sql("Update Acc_Reception Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_RasGiriDet Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_RasGiri Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_RasGiri Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ProductVahed Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_ProductVahed Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ProductGroup Set Pic='' Where Pic is null");
                migrationBuilder.Sql("Update Acc_ProductGroup Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_ProductGroup Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ProductAttribute Set Value='' Where Value is null");
                migrationBuilder.Sql("Update Acc_ProductAttribute Set Name='' Where Name is null");
                // T1 through T8 are blanked here like any other text column. FixTechnicalInfo
                // later reads these eight columns and skips both NULL and '', so this step does
                // not change which values it copies.
                migrationBuilder.Sql("Update Acc_Product Set T1='' Where T1 is null");
                migrationBuilder.Sql("Update Acc_Product Set T2='' Where T2 is null");
                migrationBuilder.Sql("Update Acc_Product Set T3='' Where T3 is null");
                migrationBuilder.Sql("Update Acc_Product Set T4='' Where T4 is null");
                migrationBuilder.Sql("Update Acc_Product Set T5='' Where T5 is null");
                migrationBuilder.Sql("Update Acc_Product Set T6='' Where T6 is null");
                migrationBuilder.Sql("Update Acc_Product Set T7='' Where T7 is null");
                migrationBuilder.Sql("Update Acc_Product Set T8='' Where T8 is null");
                // Unlike the statements around it, Slug is filled from the same row's Guid column
                // instead of ''. For example, a product whose Guid column holds G and whose Slug
                // is NULL ends with Slug equal to G. A row whose Guid is also NULL keeps a NULL
                // Slug.
                migrationBuilder.Sql("Update Acc_Product Set Slug=Guid Where Slug is null");
                // Sku gets the same per-row fill as Slug. After both statements, a product that
                // had both columns NULL has Slug and Sku equal to each other.
                migrationBuilder.Sql("Update Acc_Product Set Sku=Guid Where Sku is null");
                migrationBuilder.Sql("Update Acc_Product Set Pic='' Where Pic is null");
                migrationBuilder.Sql("Update Acc_Product Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Product Set ImageList='' Where ImageList is null");
                migrationBuilder.Sql("Update Acc_Product Set IdProduct='' Where IdProduct is null");
                migrationBuilder.Sql("Update Acc_Product Set Description='' Where Description is null");
                // Acc_PrdTechnical is also emptied and refilled by FixTechnicalInfo. If that
                // method's statements run after this one, its truncate discards these updates.
                migrationBuilder.Sql("Update Acc_PrdTechnical Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_PrdTechnical Set Code='' Where Code is null");
                migrationBuilder.Sql("Update Acc_PrdSerial Set Serial='' Where Serial is null");
                migrationBuilder.Sql("Update Acc_PrdSerial Set GarrantyCode='' Where GarrantyCode is null");
                migrationBuilder.Sql("Update Acc_PrdSerial Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PrdSelectedDetails Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PrdSelected Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_PrdSelected Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PrdSelected Set Code='' Where Code is null");
                migrationBuilder.Sql("Update Acc_PrdAnbarGardani Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PardakhtNaghd Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PardakhtCheckSh Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_PardakhtCheckSh Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PardakhtCheckM Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_PardakhtBank Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_PardakhtBank Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Pardakht Set FullName='' Where FullName is null");
                migrationBuilder.Sql("Update Acc_Pardakht Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_OrderDetail Set ProductName='' Where ProductName is null");
                migrationBuilder.Sql("Update Acc_OrderDetail Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Order Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_NoteGroup Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Note Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_Note Set Text='' Where Text is null");
                migrationBuilder.Sql("Update Acc_Moein Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Moein Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_LotteryScores Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Lottery Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Kol Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Kol Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Kardex Set RDescription='' Where RDescription is null");
                migrationBuilder.Sql("Update Acc_Kardex Set ID2='' Where ID2 is null");
                migrationBuilder.Sql("Update Acc_Kardex Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_HesabType Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_HesabGroup Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_HesabGroup Set Code='' Where Code is null");
                migrationBuilder.Sql("Update Acc_GardeshTafsil Set SanadDesc='' Where SanadDesc is null");
                migrationBuilder.Sql("Update Acc_GardeshTafsil Set RowDesc='' Where RowDesc is null");
                migrationBuilder.Sql("Update Acc_GardeshTafsil Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Depot Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Depot Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_DepEnteghalDet Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_DepEnteghal Set RanandehName='' Where RanandehName is null");
                migrationBuilder.Sql("Update Acc_DepEnteghal Set MashinNo='' Where MashinNo is null");
                migrationBuilder.Sql("Update Acc_DepEnteghal Set GirandeName='' Where GirandeName is null");
                migrationBuilder.Sql("Update Acc_DepEnteghal Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Decimal Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Decimal Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Decimal Set Country='' Where Country is null");
                migrationBuilder.Sql("Update Acc_Decimal Set Abstract='' Where Abstract is null");
                migrationBuilder.Sql("Update Acc_CustomerTitle Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_CustomerGroup Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_CustomerGroup Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Customer Set Zip='' Where Zip is null");
                migrationBuilder.Sql("Update Acc_Customer Set PicSign='' Where PicSign is null");
                migrationBuilder.Sql("Update Acc_Customer Set PicFace='' Where PicFace is null");
                // Password is handled like any other text column: a NULL becomes '' and any
                // existing value is not read or changed.
                migrationBuilder.Sql("Update Acc_Customer Set Password='' Where Password is null");
                migrationBuilder.Sql("Update Acc_Customer Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Customer Set Location='' Where Location is null");
                migrationBuilder.Sql("Update Acc_Customer Set Job='' Where Job is null");
                migrationBuilder.Sql("Update Acc_Customer Set FullName='' Where FullName is null");
                migrationBuilder.Sql("Update Acc_Customer Set Family='' Where Family is null");
                migrationBuilder.Sql("Update Acc_Customer Set EghtesadiNo='' Where EghtesadiNo is null");
                migrationBuilder.Sql("Update Acc_Customer Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_Customer Set Company='' Where Company is null");
                migrationBuilder.Sql("Update Acc_Customer Set CodeMeli='' Where CodeMeli is null");
                migrationBuilder.Sql("Update Acc_Customer Set Address2='' Where Address2 is null");
                migrationBuilder.Sql("Update Acc_Customer Set Address1='' Where Address1 is null");
                migrationBuilder.Sql("Update Acc_CusCard Set STName='' Where STName is null");
                migrationBuilder.Sql("Update Acc_CusCard Set STDesc='' Where STDesc is null");
                migrationBuilder.Sql("Update Acc_CusCard Set Pass='' Where Pass is null");
                migrationBuilder.Sql("Update Acc_CusCard Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_CusCard Set CusName='' Where CusName is null");
                migrationBuilder.Sql("Update Acc_CusCard Set CusCode='' Where CusCode is null");
                migrationBuilder.Sql("Update Acc_CusCard Set CardName='' Where CardName is null");
                migrationBuilder.Sql("Update Acc_CusCard Set CardNO='' Where CardNO is null");
                migrationBuilder.Sql("Update Acc_ChequeBook Set SerialNumber='' Where SerialNumber is null");
                migrationBuilder.Sql("Update Acc_CashiersLog Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_Cashier Set UserName='' Where UserName is null");
                migrationBuilder.Sql("Update Acc_Cashier Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Cashier Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_CallingLog Set DialedNumber='' Where DialedNumber is null");
                migrationBuilder.Sql("Update Acc_CallingLog Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_CallingLog Set CallerIdNumber='' Where CallerIdNumber is null");
                migrationBuilder.Sql("Update Acc_CallingLine Set Number='' Where Number is null");
                migrationBuilder.Sql("Update Acc_Barcode Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_Barcode Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_AghsatShakhsi Set Description='' Where Description is null");
                // This is the last statement queued here. No statement in this method depends on
                // the order of the others, because each one reads and writes a single table.
                migrationBuilder.Sql("Update Acc_AghsatAshkhas Set Description='' Where Description is null");
                
            }
            catch (Exception exception)
            {
                // The exception is handed to WebErrorLog.Instance.StartLog and not rethrown. Any
                // statements appended before the failure stay in the builder and still run with
                // the migration.
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        /// <summary>
        /// Applies the same NULL-to-'' repair as FixStringAccountnig, here to the Global_ tables
        /// and to Acc_ tables that the other method does not list. The two table lists do not
        /// overlap, so each column is repaired by only one of them. Every statement here writes '',
        /// and none reads another column.
        /// </summary>
        public static void FixStringGlobal(MigrationBuilder migrationBuilder)
        {
            // As in FixStringAccountnig, only the queuing is guarded; database errors surface when
            // the migration is applied.
            try
            {

                // The Global_ tables come first. They are the only tables without the Acc_ prefix
                // that any method in this class touches.
                migrationBuilder.Sql("Update Global_Taghvim Set Monasebat='' Where Monasebat is null");
                migrationBuilder.Sql("Update Global_Taghvim Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Global_PushNotifications Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Global_PushNotifications Set Message='' Where Message is null");
                migrationBuilder.Sql("Update Global_MetaData Set Value='' Where Value is null");
                // From here on the targets are Acc_ tables. None of them appears in
                // FixStringAccountnig.
                migrationBuilder.Sql("Update Acc_UserInformation Set UserData='' Where UserData is null");
                migrationBuilder.Sql("Update Acc_UserInformation Set Password='' Where Password is null");
                migrationBuilder.Sql("Update Acc_UploadFile Set UrlPath='' Where UrlPath is null");
                migrationBuilder.Sql("Update Acc_UploadFile Set SubDirectory='' Where SubDirectory is null");
                migrationBuilder.Sql("Update Acc_UploadFile Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_TicketPart Set Source='' Where Source is null");
                migrationBuilder.Sql("Update Acc_TicketPart Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_TicketPart Set Destination='' Where Destination is null");
                // Desc is bracketed because DESC is a reserved word in T-SQL; written bare, the
                // statement would be a syntax error when the migration runs. The same quoting is
                // used in the Acc_TicketDet and Acc_Ticket statements below.
                migrationBuilder.Sql("Update Acc_TicketPart Set [Desc]='' Where [Desc] is null");
                migrationBuilder.Sql("Update Acc_TicketDet Set SourceName='' Where SourceName is null");
                migrationBuilder.Sql("Update Acc_TicketDet Set Source='' Where Source is null");
                migrationBuilder.Sql("Update Acc_TicketDet Set Destination='' Where Destination is null");
                migrationBuilder.Sql("Update Acc_TicketDet Set [Desc]='' Where [Desc] is null");
                migrationBuilder.Sql("Update Acc_Ticket Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_Ticket Set Source='' Where Source is null");
                migrationBuilder.Sql("Update Acc_Ticket Set LastConversation='' Where LastConversation is null");
                migrationBuilder.Sql("Update Acc_Ticket Set Destination='' Where Destination is null");
                migrationBuilder.Sql("Update Acc_Ticket Set [Desc]='' Where [Desc] is null");
                migrationBuilder.Sql("Update Acc_News Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_News Set QuickText='' Where QuickText is null");
                migrationBuilder.Sql("Update Acc_News Set PicUrl='' Where PicUrl is null");
                migrationBuilder.Sql("Update Acc_News Set MetaDescription='' Where MetaDescription is null");
                migrationBuilder.Sql("Update Acc_News Set KeyWords='' Where KeyWords is null");
                migrationBuilder.Sql("Update Acc_News Set FullContent='' Where FullContent is null");
                migrationBuilder.Sql("Update Acc_News Set Category='' Where Category is null");
                migrationBuilder.Sql("Update Acc_Naghz Set Message='' Where Message is null");
                migrationBuilder.Sql("Update Acc_Log Set UserDescription='' Where UserDescription is null");
                migrationBuilder.Sql("Update Acc_Log Set Message='' Where Message is null");
                migrationBuilder.Sql("Update Acc_LocalSetting Set Value='' Where Value is null");
                migrationBuilder.Sql("Update Acc_L2F Set FName='' Where FName is null");
                migrationBuilder.Sql("Update Acc_HyperLink Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_HyperLink Set Target='' Where Target is null");
                migrationBuilder.Sql("Update Acc_HyperLink Set Style='' Where Style is null");
                migrationBuilder.Sql("Update Acc_HyperLink Set Category='' Where Category is null");
                migrationBuilder.Sql("Update Acc_FileInfoReTryDownload Set SubDirectory='' Where SubDirectory is null");
                migrationBuilder.Sql("Update Acc_FileInfoReTryDownload Set FileName='' Where FileName is null");
                migrationBuilder.Sql("Update Acc_FileInfo Set SubDirectory='' Where SubDirectory is null");
                migrationBuilder.Sql("Update Acc_FileInfo Set FileName='' Where FileName is null");
                migrationBuilder.Sql("Update Acc_Desc Set Source='' Where Source is null");
                migrationBuilder.Sql("Update Acc_Desc Set Destination='' Where Destination is null");
                migrationBuilder.Sql("Update Acc_Desc Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Zip='' Where Zip is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set WebSite='' Where WebSite is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Tel2='' Where Tel2 is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Tel='' Where Tel is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Tahsilat='' Where Tahsilat is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Subject='' Where Subject is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Shoghl='' Where Shoghl is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Shahrestan='' Where Shahrestan is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Senf='' Where Senf is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set SabegheKari='' Where SabegheKari is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Ostan='' Where Ostan is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Name='' Where Name is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set NahveAshnaee='' Where NahveAshnaee is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Mob2='' Where Mob2 is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Mob='' Where Mob is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Message='' Where Message is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Ip='' Where Ip is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Fax='' Where Fax is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Family='' Where Family is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Email='' Where Email is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Description='' Where Description is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set CodeMeli='' Where CodeMeli is null");
                migrationBuilder.Sql("Update Acc_ContactUs Set Address='' Where Address is null");
                // Credential and path columns of the backup tables are handled like any other
                // text: NULL becomes '', and existing values are neither read nor checked.
                migrationBuilder.Sql("Update Acc_BackupSettings Set Username='' Where Username is null");
                migrationBuilder.Sql("Update Acc_BackupSettings Set Password='' Where Password is null");
                migrationBuilder.Sql("Update Acc_BackupSchedule Set Title='' Where Title is null");
                migrationBuilder.Sql("Update Acc_BackupSchedule Set ConnectionString='' Where ConnectionString is null");
                migrationBuilder.Sql("Update Acc_BackupSchedule Set BackupPath='' Where BackupPath is null");
                migrationBuilder.Sql("Update Acc_BackupLog Set URL='' Where URL is null");
                migrationBuilder.Sql("Update Acc_BackupLog Set Path='' Where Path is null");
                // This is the last statement in this method. Like the others, it finds nothing to
                // update on a repeat run.
                migrationBuilder.Sql("Update Acc_BackupLog Set Message='' Where Message is null");
                
            }
            catch (Exception exception)
            {
                // Same handling as the accounting pass: the exception is logged and swallowed, and
                // statements appended before the failure are kept in the builder.
                WebErrorLog.Instance.StartLog(exception);
            }
        }
        /// <summary>
        /// Rebuilds Acc_PrdTechnical from scratch out of the eight T columns of Acc_Product. It
        /// creates one row per product for each non-empty T column, tagged with that column's
        /// ordinal from 1 to 8. The truncate must be queued before the inserts; without it, each
        /// application would add another copy of every row.
        /// </summary>
        public static void FixTechnicalInfo(MigrationBuilder migrationBuilder)
        {
            try
            {
                // TRUNCATE removes every existing row, including any not derived from Acc_Product.
                // After this method, the table holds only what the inserts below produce.
                migrationBuilder.Sql("truncate table Acc_PrdTechnical");
                // The insert has no column list, so its seven values must match the physical
                // column order of Acc_PrdTechnical: a fresh newId(), an empty string, the T1 text,
                // the ordinal 1, the product's Guid column, the current server time and 'true'.
                // The filter isnull(T1,'')<>'' drops both NULL and empty values. Example: a
                // product with T1='A', T2 NULL and T3='' gets one row, with text 'A' and ordinal
                // 1, from this statement and none from the T2 or T3 statements.
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T1,1,Guid,GETDATE(),'true' from Acc_Product where isnull(T1,'')<>''");
                // Same shape as the T1 insert; only the source column and the ordinal change. A
                // product with all eight columns filled gets eight rows, numbered 1 to 8.
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T2,2,Guid,GETDATE(),'true' from Acc_Product where isnull(T2,'')<>''");
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T3,3,Guid,GETDATE(),'true' from Acc_Product where isnull(T3,'')<>''");
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T4,4,Guid,GETDATE(),'true' from Acc_Product where isnull(T4,'')<>''");
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T5,5,Guid,GETDATE(),'true' from Acc_Product where isnull(T5,'')<>''");
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T6,6,Guid,GETDATE(),'true' from Acc_Product where isnull(T6,'')<>''");
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T7,7,Guid,GETDATE(),'true' from Acc_Product where isnull(T7,'')<>''");
                // Only T1 to T8 are copied; no other column of Acc_Product feeds this rebuild.
                migrationBuilder.Sql("insert into Acc_PrdTechnical select newId(),'',T8,8,Guid,GETDATE(),'true' from Acc_Product where isnull(T8,'')<>''");
            }
            catch (Exception exception)
            {
                // The exception is logged and not rethrown, as in the other methods.
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Recomputes the DateUtc column of each listed table from one of that row's local date
        /// columns. It shifts the value by the server's offset between local time and UTC at the
        /// moment the migration runs. The statements have no WHERE clause, so every row's DateUtc
        /// is overwritten, including values written earlier. Applying this again with the same
        /// server offset gives the same results.
        /// </summary>
        public static void FixUtcDates(MigrationBuilder migrationBuilder)
        {
            try
            {

                // DATEDIFF(second, GETDATE(), GETUTCDATE()) gives UTC minus local time in seconds,
                // and DATEADD adds that to the source date. Example: on a server at UTC+03:30 the
                // difference is -12600 seconds, so a DateSarresidM of 10:00 becomes a DateUtc of
                // 06:30. The same current offset is applied to every row, whatever that row's own
                // date. A NULL source date yields a NULL DateUtc.
                migrationBuilder.Sql("update Acc_ViewCheckSh set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateSarresidM)");
                migrationBuilder.Sql("update Acc_ViewCheckM set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateCheckM)");
                // The source column differs by table: here it is Date, elsewhere DateM,
                // DateCheckM, DateSarresidM or DateSaresid. Adding a table means naming that
                // table's own source column.
                migrationBuilder.Sql("update Acc_Reception set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), Date)");
                migrationBuilder.Sql("update Acc_PrdAnbarGardani set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_Pardakht set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), Date)");
                migrationBuilder.Sql("update Acc_Order set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), Date)");
                migrationBuilder.Sql("update Acc_Note set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_ChequeMOperation set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_ChequeShOperation set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_CashiersLog set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_CallingLog set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_AghsatAshkhas set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), Date)");
                migrationBuilder.Sql("update Acc_AghsatShakhsi set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_PardakhtBank set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                // Acc_PardakhtCheckSh takes its source from DateSaresid, a different column from
                // the DateSarresidM read for Acc_ViewCheckSh.
                migrationBuilder.Sql("update Acc_PardakhtCheckSh set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateSaresid)");
                migrationBuilder.Sql("update Acc_PardakhtNaghd set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");
                migrationBuilder.Sql("update Acc_ReceptionCheck set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), Date)");
                migrationBuilder.Sql("update Acc_ReceptionHavale set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), Date)");
                // This is the last table in the list. Any table with a DateUtc column that is not
                // listed here keeps whatever DateUtc it already holds.
                migrationBuilder.Sql("update Acc_ReceptionNaghd set DateUtc=DATEADD(second, DATEDIFF(second, GETDATE(), GETUTCDATE()), DateM)");

            }
            catch (Exception exception)
            {
                // As elsewhere, the exception goes to WebErrorLog.Instance.StartLog and is not
                // rethrown, so statements appended before it are kept.
                WebErrorLog.Instance.StartLog(exception);
            }
        }
    }
}
