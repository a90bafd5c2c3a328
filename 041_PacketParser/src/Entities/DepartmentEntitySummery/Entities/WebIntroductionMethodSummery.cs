namespace PacketParser.Entities.DepartmentEntitySummery.Entities
{
    /// <summary>
    /// خلاصه اطلاعات برای موجودیت روش های آشنایی با فروشگاه
    /// </summary>
    public class WebIntroductionMethodSummery: BaseWebDepartmentEntitySummery
    {
    }
}
