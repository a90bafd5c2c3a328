using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20221127054611_Add_WarningMinutes_to_SanadStatusReport")]
    public partial class Add_WarningMinutes_to_SanadStatusReport : Migration
    {
    }
}
