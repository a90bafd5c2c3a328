using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20220608134446_Add_Sync_Columns_to_ChequeOperation")]
    public partial class Add_Sync_Columns_to_ChequeOperation : Migration
    {
    }
}
