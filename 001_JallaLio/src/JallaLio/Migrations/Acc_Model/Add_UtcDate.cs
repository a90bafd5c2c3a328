/*
 * Declares an Entity Framework Core migration bound to Acc_ModelContext; its attributes supply the
 * migration ID.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240224142008_Add_UtcDate")]
    public partial class Add_UtcDate : Migration
    {
        /// <summary>
        /// Construction does no setup beyond the base Migration.
        /// </summary>
        public Add_UtcDate()
        {
        }
    }
}
