using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Unique_Index_in_DepotReceiptDetail : Migration
    {
    }
}
