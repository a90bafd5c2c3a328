#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model;

/// <inheritdoc />
[DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
[Migration("20251118070302_Add_SanadFields_to_DepotReceipt")]
public partial class Add_SanadFields_to_DepotReceipt : Migration {
}
