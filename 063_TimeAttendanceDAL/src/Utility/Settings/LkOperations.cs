using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.LkService;
using EntityCache.LockService;
using FormCustom.Froms.LkManage;
using FormCustom.LockService.Class;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Utility.Settings
{
    /// <summary>
    /// The attendance program's licence (AccessLevelClass.LkActivation). The level is read from the licence service
    /// (FenviRel) through EntityCache's AttendanceLkActivatorBusiness, as the accounting program reads its own; the
    /// lock and software serials come from JALLEDEX.
    /// </summary>
    public class LkOperations : ICheckActivation
    {
        /// <summary>Set by the last check: the licence runs without a lock (Level_Hozor.Free).</summary>
        public static bool _isFreeVersion;
        /// <summary>Set by the last check: the licence is in its demo period.</summary>
        public static bool _isTrialVersion;

        public string ContextGuid { get; }

        public LkOperations(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static LkOperations GetLkOperations(string contextGuid) => new LkOperations(contextGuid);

        /// <summary>
        /// The licence windows open over the main window once it is open, else over a window of their own.
        /// </summary>
        private ILkUiFactory Owner => MainFormOwner.owner ?? new LkUiFactory(ContextGuid);

        /// <summary>
        /// The level the licence service gives. As in the accounting program, the licence service's connection is
        /// opened first when none is; a connection that fails, or a check that gives no package, answers NotDetect.
        /// The check is finished when this returns (the licence windows it opens keep working meanwhile):
        /// AccessLevelClass.Instance starts it in its constructor without awaiting, and the start FrmStart reads
        /// the level and SaveFuncInfo right after.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<Level_Hozor>> CheckActivation_Hozor()
        {
            var task = CheckActivationHozorAsync();
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return task;
        }

        private async Task<ReturnedSaveFuncInfoWithValue<Level_Hozor>> CheckActivationHozorAsync()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Level_Hozor> { value = Level_Hozor.NotDetect };
            var owner = Owner;
            if (ObdaDexInstances.GetInstance(ContextGuid) == null)
            {
                ret.AddReturnedValue(await new LockServiceContainter(ContextGuid).InitializeServiceAsync(owner as IWin32Window, ENSource.Hozor));
                if (ret.HasError) return ret;
            }
            var pack = await AttendanceLkActivatorBusiness.CheckActivationAsync(ContextGuid, ENSource.Hozor,
                new LkClientManager(ContextGuid, owner), owner);
            ret.AddReturnedValue(pack);
            if (pack?.value != null)
                ret.value = pack.value.IsDemo || pack.value.LevelHozor == LevelHozor.Demo
                    ? Level_Hozor.demo
                    : (Level_Hozor)(short)pack.value.LevelHozor;
            _isFreeVersion = ret.value == Level_Hozor.Free;
            _isTrialVersion = ret.value == Level_Hozor.demo;
            return ret;
        }

        /// <summary>
        /// No licence source of this program gives the package kind (AccessLevelClass.GetTypeSoftware, its only
        /// reader, has no caller): the kind stays None.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<HozoorPackage> GetHozorType() => new ReturnedSaveFuncInfoWithValue<HozoorPackage>();

        public string LkSerial() => JALLEDEX.LK.GetSerialNumber(Package.Hozoor).ToString();

        public ReturnedSaveFuncInfoWithValue<string> SoftwareSerial() => JALLEDEX.SoftwareSerialManager.GetSoftwareSerial_Hozor();
    }
}
