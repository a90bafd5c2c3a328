using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230606095343_AdD_ProductPriceUpdate")]
    public partial class AdD_ProductPriceUpdate : Migration
    {
        /// <summary>
        /// Empty constructor; the Migration attribute's id orders this migration among those
        /// applied to Acc_ModelContext.
        /// </summary>
        public AdD_ProductPriceUpdate()
        {
        }
    }
}
