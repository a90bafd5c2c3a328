using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    public partial class Make_SanadNumber_Unique_in_AnbarGardani : Migration
    {
    }
}
