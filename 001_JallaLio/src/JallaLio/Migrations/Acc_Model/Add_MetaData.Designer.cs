using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20211021124510_Add_MetaData")]
    public partial class Add_MetaData : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
