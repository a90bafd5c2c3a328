namespace AccountingUi.Tolid
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMTolid : global::FormCustom.FormExtention
    {
    }
}
