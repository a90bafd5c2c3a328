using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20230114120936_Add_WagePrice_to_PardakhtBank")]
    public partial class Add_WagePrice_to_PardakhtBank : Migration
    {
    }
}
