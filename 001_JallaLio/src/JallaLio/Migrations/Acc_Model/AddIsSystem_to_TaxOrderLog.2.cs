using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class AddIsSystem_to_TaxOrderLog : Migration
    {
    }
}
