using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Scale.Provider
{
    // The command providers of each scale brand that ScaleService (060) writes and its scale managers take.

    public interface ICalbevanCommandProvider : IScaleCommandProvider
    {
    }

    public interface IDibalCommandProvider : IScaleCommandProvider
    {
    }

    public interface IPandCommandProvider : IScaleCommandProvider
    {
    }

    public interface IRadinCommandProvider : IScaleCommandProvider
    {
    }

    public interface IRadin_Label_Printer_CommandProvider : IScaleCommandProvider
    {
    }

    public interface ISadrCommandProvider : IScaleCommandProvider
    {
    }

    public interface ISadrSerialCommandProvider : IScaleCommandProvider
    {
    }

    /// <summary>
    /// ScaleService's scale hub tares these two with the scale alone.
    /// </summary>
    public interface ITakinCommandProvider : IScaleCommandProvider
    {
        new Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token = default);
    }

    public interface IDaldaRoPosCommandProvider : IScaleCommandProvider
    {
        new Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token = default);
    }
}
