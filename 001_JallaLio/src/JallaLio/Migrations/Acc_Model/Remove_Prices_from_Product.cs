/*
 * Registers an Entity Framework Core migration for Acc_ModelContext; the Migration id string
 * orders it among that context's migrations.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241221092537_Remove_Prices_from_Product")]
    public partial class Remove_Prices_from_Product : Migration
    {
        /// <summary>
        /// Parameterless and sets no state, so the migrations tooling can create the class itself.
        /// </summary>
        public Remove_Prices_from_Product()
        {
        }
    }
}
