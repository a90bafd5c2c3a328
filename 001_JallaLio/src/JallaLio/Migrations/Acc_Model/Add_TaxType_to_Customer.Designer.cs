using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20220307092547_Add_TaxType_to_Customer")]
    public partial class Add_TaxType_to_Customer : Migration
    {
    }
}
