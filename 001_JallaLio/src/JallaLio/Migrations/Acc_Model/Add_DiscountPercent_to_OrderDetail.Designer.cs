namespace JallaLio.Migrations.Acc_Model
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    
    /// <SUMMARY>
    /// 添加折扣百分比到OrderDetail表
    /// </SUMMARY>
    [DbContext(typeof(JallaLio.Model.Acc_ModelContext))]
    [Migration("20230812133515_Add_DiscountPercent_to_OrderDetail")]
    public partial class Add_DiscountPercent_to_OrderDetail : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
