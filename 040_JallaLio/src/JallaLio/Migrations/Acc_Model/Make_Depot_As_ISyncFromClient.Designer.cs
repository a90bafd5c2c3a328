namespace JallaLio.Migrations.Acc_Model
{
    using System;
    
    
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20210522052215_Make_Depot_As_ISyncFromClient")]
    public partial class Make_Depot_As_ISyncFromClient : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<System.DateTime>(
                name: "DeliveryDate",
                table: "Acc_Depot",
                type: "datetime",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<int>(
                name: "DeliveryId",
                table: "Acc_Depot",
                schema: "Dbo",
                nullable: false,
                defaultValue: 0);
            
            migrationBuilder.AddColumn<string>(
                name: "DeliveryMessage",
                table: "Acc_Depot",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<string>(
                name: "DeliveryShortMessage",
                table: "Acc_Depot",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<string>(
                name: "HostRefrenced",
                table: "Acc_Depot",
                schema: "Dbo",
                nullable: true);
            
            migrationBuilder.AddColumn<short>(
                name: "ServerStatus",
                table: "Acc_Depot",
                schema: "Dbo",
                nullable: false,
                defaultValue: ((short)(0)));
        }
        
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(name: "DeliveryDate", table: "Acc_Depot", schema: "Dbo");
            migrationBuilder.DropColumn(name: "DeliveryId", table: "Acc_Depot", schema: "Dbo");
            migrationBuilder.DropColumn(name: "DeliveryMessage", table: "Acc_Depot", schema: "Dbo");
            migrationBuilder.DropColumn(name: "DeliveryShortMessage", table: "Acc_Depot", schema: "Dbo");
            migrationBuilder.DropColumn(name: "HostRefrenced", table: "Acc_Depot", schema: "Dbo");
            migrationBuilder.DropColumn(name: "ServerStatus", table: "Acc_Depot", schema: "Dbo");
        }
    }
}
