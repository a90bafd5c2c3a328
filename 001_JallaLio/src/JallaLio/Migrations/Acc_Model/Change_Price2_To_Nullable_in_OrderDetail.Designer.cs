namespace JallaLio.Migrations.Acc_Model {
    using JallaLio.Model;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(Acc_ModelContext))]
    [Migration("20211212081152_Change_Price2_To_Nullable_in_OrderDetail")]
    public partial class Change_Price2_To_Nullable_in_OrderDetail : Migration {
    }
}
