/*
 * Builds the licence-related forms, one method per form. Each method forwards its context guid and
 * package arguments to a new form and returns it as ILkUiFactory. Every constructor passes a null
 * config to the base except the one that takes a config.
 */
namespace FormCustom.Froms.LkManage;

using Forms;
using LockService.Forms;
using PacketParser.Assistance;
using PacketParser.LkService;
using PacketParser.Entities;
using JALLEDEX;
using JALLEDEX.Activation;

public partial class LkUiFactory : BaseForm, ILkUiFactory
{
    /// <summary>
    /// Only stored here. No member shown in this file reads it.
    /// </summary>
    public long LkSerial { get; set; }

    public LkUiFactory() : base("", null)
    {
    }

    public LkUiFactory(string contextGuid) : base(contextGuid, null)
    {
    }

    public LkUiFactory(string contextGuid, FormCustom.BaseFormConfig config) : base(contextGuid, config)
    {
    }

    /// <summary>
    /// The isDemo flag is passed only to the accounting overload. The attendance overload does not
    /// take one.
    /// </summary>
    public ILkUiFactory NewFrmActivation(string contextGuid, AccountingPackageClass cls, Package package, bool isDemo)
    {
        return new frmActivationNew(contextGuid, cls, package, isDemo);
    }

    public ILkUiFactory NewFrmDemo(string contextGuid, Package package)
    {
        return new FRMDemo(contextGuid, package);
    }

    public ILkUiFactory NewFrmActivation(string contextGuid, AttendancePackageClass cls, Package package)
    {
        return new frmActivationNew(contextGuid, cls, package);
    }

    public ILkUiFactory NewFrmLkClientSetting(string contextGuid, Package package, string message = "")
    {
        return new FrmLkClientSetting(contextGuid, package, message);
    }

    /// <summary>
    /// Sends the interface's IsDisposed to the form's own IsDisposed.
    /// </summary>
    bool PacketParser.Entities.Interfaces.INpDisposable.IsDisposed => IsDisposed;

}
