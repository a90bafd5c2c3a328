using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace JallaLio.Migrations.Acc_Model
{
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20210701114459_Improve_ViewCheckM")]
    public partial class Improve_ViewCheckM : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
