using System.Threading.Tasks;
using System.Windows.Forms;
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
    /// The attendance program's licence (AccessLevelClass.LkActivation). The level is JALLEDEX's attendance check
    /// (CheckActivation.CheckActivation_Hozor), as the accounting windows take theirs from CheckActivation_Accounting;
    /// the licence service (FenviRel) is reached first, as the accounting program's login does; the lock and software
    /// serials come from JALLEDEX.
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
        /// The licence windows open over the main window once it is open, else over a window of their own, whose
        /// handle is made so that the check's windows can be invoked on it (as on the accounting program's main window).
        /// </summary>
        private ILkUiFactory Owner
        {
            get
            {
                if (MainFormOwner.owner != null) return MainFormOwner.owner;
                var owner = new LkUiFactory(ContextGuid);
                _ = owner.Handle;
                return owner;
            }
        }

        /// <summary>
        /// The level JALLEDEX's check gives. As in the accounting program, the licence service's connection is opened
        /// first when none is; a connection that fails answers NotDetect.
        /// The check is finished when this returns (its windows run meanwhile on this thread):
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
            var level = await JALLEDEX.CheckActivation.CheckActivation_Hozor(ContextGuid, owner, true);
            ret.AddReturnedValue(level);
            ret.value = level.value;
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
