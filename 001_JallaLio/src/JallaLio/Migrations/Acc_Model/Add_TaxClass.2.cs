using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240402063158_Add_TaxClass")]
    public partial class Add_TaxClass : Migration
    {
        /// <summary>
        /// EF Core creates migrations through reflection, so this public parameterless constructor
        /// must stay available.
        /// </summary>
        public Add_TaxClass()
        {
        }
    }
}
