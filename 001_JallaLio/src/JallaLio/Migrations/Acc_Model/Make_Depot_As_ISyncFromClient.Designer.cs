using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20210522052215_Make_Depot_As_ISyncFromClient")]
    public partial class Make_Depot_As_ISyncFromClient : Migration
    {

    }
}
