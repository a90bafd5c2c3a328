using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20220316101145_Add_TransferDate_to_Reception_Pardakht")]
    public partial class Add_TransferDate_to_Reception_Pardakht : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
