using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241120123906_Add_TempBarcodePrint")]
    public partial class Add_TempBarcodePrint : Migration
    {
        /// <summary>
        /// Empty constructor; EF Core finds this migration through the Migration and DbContext
        /// attributes, and its Up/Down bodies live in other partial files.
        /// </summary>
        public Add_TempBarcodePrint()
        {
        }
    }
}
