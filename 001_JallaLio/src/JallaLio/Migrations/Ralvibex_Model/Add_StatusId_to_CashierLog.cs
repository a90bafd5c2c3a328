using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Ralvibex_Model
{
    /// <inheritdoc />
    public partial class Add_StatusId_to_CashierLog : Migration
    {
    }
}
