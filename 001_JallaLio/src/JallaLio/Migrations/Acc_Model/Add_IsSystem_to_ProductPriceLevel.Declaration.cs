using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_IsSystem_to_ProductPriceLevel : Migration
    {
    }
}
