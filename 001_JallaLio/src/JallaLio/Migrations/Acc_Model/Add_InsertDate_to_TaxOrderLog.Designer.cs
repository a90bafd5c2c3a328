using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Model.Acc_ModelContext))]
    [Migration("20231120094835_Add_InsertDate_to_TaxOrderLog")]
    public partial class Add_InsertDate_to_TaxOrderLog : Migration
    {
    }
}
