#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_DepotGuid_to_SerialDetail : Migration
    {
    }
}
