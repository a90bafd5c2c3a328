using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20230329063009_Add_Type_to_AnbarGardani")]
    public partial class Add_Type_to_AnbarGardani : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
