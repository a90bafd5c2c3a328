/*
 * Gives the Add_TaxClass Entity Framework Core migration an explicit parameterless constructor
 * that adds nothing beyond the base Migration constructor.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_TaxClass : Migration
    {
        public Add_TaxClass()
        {
        }
    }
}
