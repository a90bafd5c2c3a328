using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(global::JallaLio.Model.Acc_ModelContext))]
    [Migration("20250927104529_Add_SanadDate_to_SerialDetail")]
    public partial class Add_SanadDate_to_SerialDetail : Migration
    {
    }
}
