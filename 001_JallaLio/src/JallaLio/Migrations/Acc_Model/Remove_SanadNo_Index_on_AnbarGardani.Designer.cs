using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211118075833_Remove_SanadNo_Index_on_AnbarGardani")]
    public partial class Remove_SanadNo_Index_on_AnbarGardani : Migration
    {
    }
}
