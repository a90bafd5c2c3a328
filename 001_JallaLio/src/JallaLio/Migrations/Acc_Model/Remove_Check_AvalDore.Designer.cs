using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220317073541_Remove_Check_AvalDore")]
    public partial class Remove_Check_AvalDore : Migration
    {
    }
}
