namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20210520111000_Make_Cashier_As_ISyncFromClientToServer")]
    public partial class Make_Cashier_As_ISyncFromClientToServer : Migration
    {
    }
}
