using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_DetailGuid_To_GardeshTafsil : Migration
    {
    }
}
