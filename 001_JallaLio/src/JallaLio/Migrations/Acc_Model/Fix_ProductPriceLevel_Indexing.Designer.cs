using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20241204093554_Fix_ProductPriceLevel_Indexing")]
    public partial class Fix_ProductPriceLevel_Indexing : Migration
    {
    }
}
