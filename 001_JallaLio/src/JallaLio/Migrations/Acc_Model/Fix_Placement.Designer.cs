using JallaLio.Model;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable
#pragma warning disable CA1814 
namespace JallaLio.Migrations.Acc_Model {
    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20240826092016_Fix_Placement")]
    public partial class Fix_Placement: Migration {
    }
}
#pragma warning restore CA1814 
#nullable restore
