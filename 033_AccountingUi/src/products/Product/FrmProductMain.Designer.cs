
namespace AccountingUi.Products.Product
{

	public partial class FrmProductMain : FormCustom.AccountingBaseForm
	{
	}
}
