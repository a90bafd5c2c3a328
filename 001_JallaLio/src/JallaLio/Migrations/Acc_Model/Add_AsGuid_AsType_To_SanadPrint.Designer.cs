namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Migrations;

    public partial class Add_AsGuid_AsType_To_SanadPrint : Migration
    {
        public Add_AsGuid_AsType_To_SanadPrint()
        {
        }
    }
}
