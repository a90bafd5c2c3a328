using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace JallaLio.Migrations.Acc_Model
{
        /// <inheritdoc />
        [DbContext(typeof(Model.Acc_ModelContext))]
	[Migration("20210718102723_Make_ReceptionDateA2re_Nullable")]
	public partial class Make_ReceptionDateA2re_Nullable : Migration
	{
	}
}
