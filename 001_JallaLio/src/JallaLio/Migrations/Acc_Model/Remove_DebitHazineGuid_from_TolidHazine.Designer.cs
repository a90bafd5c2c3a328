using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20240516055756_Remove_DebitHazineGuid_from_TolidHazine")]
    public partial class Remove_DebitHazineGuid_from_TolidHazine : Migration
    {
    }
}
