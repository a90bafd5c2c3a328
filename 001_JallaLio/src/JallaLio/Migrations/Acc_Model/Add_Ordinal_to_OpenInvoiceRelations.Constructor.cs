/*
 * Gives this partial EF Core migration class an explicit, empty public parameterless constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    /// <inheritdoc />
    public partial class Add_Ordinal_to_OpenInvoiceRelations : Migration
    {
        public Add_Ordinal_to_OpenInvoiceRelations()
        {
        }
    }
}
