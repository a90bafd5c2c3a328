using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations {
	using JallaLio.Model;

	namespace Acc_Model {
		public partial class Add_ChequeEntezami : Migration {
			protected override void Down(MigrationBuilder migrationBuilder) {
				migrationBuilder.DropTable(
					name: "Acc_PardakhtChequeEntezami",
					schema: "Dbo");

				migrationBuilder.DropTable(
					name: "Acc_ReceptionChequeEntezami",
					schema: "Dbo");

				migrationBuilder.DropColumn(
					name: "DeliveryDate",
					table: "Acc_SanadArchives",
					schema: "Dbo");

				migrationBuilder.DropColumn(
					name: "DeliveryId",
					table: "Acc_SanadArchives",
					schema: "Dbo");

				migrationBuilder.DropColumn(
					name: "DeliveryMessage",
					table: "Acc_SanadArchives",
					schema: "Dbo");

				migrationBuilder.DropColumn(
					name: "DeliveryShortMessage",
					table: "Acc_SanadArchives",
					schema: "Dbo");

				migrationBuilder.DropColumn(
					name: "HostRefrenced",
					table: "Acc_SanadArchives",
					schema: "Dbo");

				migrationBuilder.DropColumn(
					name: "ServerStatus",
					table: "Acc_SanadArchives",
					schema: "Dbo");
			}

		}
	}
}
