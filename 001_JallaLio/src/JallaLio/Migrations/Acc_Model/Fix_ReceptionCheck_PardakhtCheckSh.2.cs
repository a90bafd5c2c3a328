using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Fix_ReceptionCheck_PardakhtCheckSh : Migration
    {
    }
}
