using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220507081317_Add_ServerFields_to_Tolid_AnbarGardani")]
    public partial class Add_ServerFields_to_Tolid_AnbarGardani : Migration
    {
    }
}
