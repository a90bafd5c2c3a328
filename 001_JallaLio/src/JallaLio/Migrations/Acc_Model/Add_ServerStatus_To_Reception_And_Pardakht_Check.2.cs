using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Add_ServerStatus_To_Reception_And_Pardakht_Check : Migration
    {
    }
}
