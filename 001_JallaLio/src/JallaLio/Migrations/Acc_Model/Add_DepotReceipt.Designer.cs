using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using JallaLio.Model;

#nullable disable

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240104100949_Add_DepotReceipt")]
    public partial class Add_DepotReceipt : Migration
    {
        /// <summary>
        /// Migration tooling creates this class by reflection, so a public parameterless
        /// constructor must stay available.
        /// </summary>
        public Add_DepotReceipt()
        {
        }
    }
}
