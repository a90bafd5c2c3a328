/*
 * Declares managed bindings for a COM control and turns its one callback into a .NET event. Calls
 * on TCPOCX3Class go to the COM object by dispatch ID, and the three enums give names to integer
 * values, with ComEnum used as the CommPort property type. Subscribing to ReceiveSalePacket goes
 * through __TCPOCX3_EventProvider, which finds the COM connection point on first use, registers
 * one __TCPOCX3_SinkHelper per delegate with Advise, and keeps the returned cookie. When the COM
 * object calls a sink, the helper passes the nine arguments to its delegate. Removing the last
 * delegate releases the connection point, so the next subscription looks it up again.
 */
namespace TCPOCX
{
    using System;

    /// <summary>
    ///__TCPOCX3_SinkHelper
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __TCPOCX3_SinkHelper : __TCPOCX3
    {
        /// <summary>
        /// Delegate that receives this sink's callbacks; the provider sets it only after Advise
        /// succeeds, and remove_ReceiveSalePacket matches on it to find which sink to unadvise.
        /// </summary>
        public __TCPOCX3_ReceiveSalePacketEventHandler m_ReceiveSalePacketDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink, and the value that Unadvise
        /// needs later; 0 until the provider registers the sink.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Called by the COM object through the __TCPOCX3 sink interface; it passes all nine
        /// arguments unchanged, in the same order, to the stored delegate and returns nothing to
        /// the caller.
        /// </summary>
        public void ReceiveSalePacket(byte a, string b, string c, short d, short e, double f, double g, string h, short i)
        {
            // A sink with no delegate attached ignores the callback rather than throwing, so a
            // call that arrives before the delegate is set is simply dropped.
            if ((this.m_ReceiveSalePacketDelegate != null))
            {
                this.m_ReceiveSalePacketDelegate(a, b, c, d, e, f, g, h, i);
                return;
            }
        }

        /// <summary>
        /// Internal, so sinks are created only inside this assembly; the provider fills in both
        /// fields after construction.
        /// </summary>
        internal __TCPOCX3_SinkHelper()
            : 
                base()
        {
            this.m_dwCookie = 0;
            this.m_ReceiveSalePacketDelegate = null;
        }
    }

    /// <summary>
    ///__TCPOCX3_EventProvider
    /// </summary>
    internal sealed partial class __TCPOCX3_EventProvider : __TCPOCX3_Event, System.IDisposable
    {
        /// <summary>
        /// Object passed to the constructor, cast to the COM interface that can look up connection
        /// points; Init reads it each time a connection point has to be obtained.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink per successful add, in subscription order; null before the first add and again
        /// after the last remove, which remove_ReceiveSalePacket uses as its "nothing subscribed"
        /// test.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point for the sink interface, null until the first add and after the last
        /// remove; add_ReceiveSalePacket calls Init whenever it is null.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point for one interface ID and starts an empty sink list. It is
        /// called only from add_ReceiveSalePacket while the lock is held. If FindConnectionPoint
        /// fails, the exception leaves both fields as they were, so the next add tries again.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            // The interface ID whose connection point is requested, built from a fixed 16-byte
            // array; it has to match the source interface the COM object exposes.
            System.Guid tempGuid = new System.Guid(new byte[] {
                        243, 
                        243, 
                        100, 
                        181, 
                        174, 
                        112, 
                        243, 
                        64, 
                        138, 
                        166, 
                        27, 
                        39, 
                        97, 
                        126, 
                        74, 
                        94});
            // Returns the connection point through an out parameter; a failing HRESULT from this
            // ComTypes method surfaces as an exception, not as a null result.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tempConnectionPoint));
            // The list is replaced with a new empty one on each Init. This runs only after the
            // list was set to null by the last remove, so no registered sinks are lost.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Event add accessor. Each call creates and advises its own sink, even for a delegate that
        /// is already subscribed. Adding the same delegate twice therefore gives two sinks, and the
        /// delegate is invoked twice per callback.
        /// </summary>
        public void add_ReceiveSalePacket(__TCPOCX3_ReceiveSalePacketEventHandler eventDelegate)
        {
            // Locks on the provider instance so that concurrent adds and removes cannot interleave
            // their updates to the list and the connection point.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Lazy setup: the connection point is looked up only when the first handler is
                // added, or again after the last one was removed and released.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                TCPOCX.__TCPOCX3_SinkHelper sinkHelper = new TCPOCX.__TCPOCX3_SinkHelper();
                int Cookie = 0;
                // Registers the sink with the COM object. If Advise throws, the sink is never
                // stored in the list, so no entry is left behind.
                this.m_ConnectionPoint.Advise(sinkHelper, out Cookie);
                sinkHelper.m_dwCookie = Cookie;
                sinkHelper.m_ReceiveSalePacketDelegate = eventDelegate;
                // The list entry is what makes the sink findable and unadvisable later; it holds
                // both the cookie and the delegate.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Event remove accessor; unadvises at most one sink, the first whose delegate equals the
        /// argument. A delegate that was never added, or a call when nothing is subscribed, changes
        /// nothing and does not throw.
        /// </summary>
        public void remove_ReceiveSalePacket(__TCPOCX3_ReceiveSalePacketEventHandler eventDelegate)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when no add has happened yet or after the last sink was removed; the method
                // then does nothing.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count is taken before any removal, so len > 1 below means other sinks will
                    // still be in the list after this one is removed.
                    int len = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < len); i = (i + 1))
                    {
                        TCPOCX.__TCPOCX3_SinkHelper sinkHelper = ((TCPOCX.__TCPOCX3_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Delegate.Equals compares target and method, so a newly created delegate
                        // for the same instance method still matches the one that was added.
                        if (((sinkHelper.m_ReceiveSalePacketDelegate != null)
                                    && sinkHelper.m_ReceiveSalePacketDelegate.Equals(eventDelegate)))
                        {
                            // Removed from the list before Unadvise; if Unadvise throws, the sink
                            // is already gone from the list and is not retried.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: with sinks A and B, removing A sees len 2, unadvises A and
                            // stops here, keeping the connection point for B. Removing B then sees
                            // len 1 and falls through to the release below.
                            if ((len > 1))
                            {
                                break;
                            }
                            // The last subscriber is gone, so the connection point's COM reference
                            // is released and both fields are cleared. A later add calls Init
                            // again and reads m_ConnectionPointContainer, which is never cleared.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            // Setting the list to null is what makes a later remove skip the loop
                            // entirely.
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only the container is stored here; no COM lookup happens until the first handler is
        /// added. If the object does not support IConnectionPointContainer, the cast throws here.
        /// </summary>
        public __TCPOCX3_EventProvider(object container)
            : 
                base()
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Runs the instance's finalizer logic now, through reflection on Object.Finalize, and then
        /// calls SuppressFinalize so the garbage collector does not run it a second time.
        /// </summary>
        public void Dispose()
        {
            // A reflective call to a virtual method goes to the most-derived override, so any
            // Finalize that this type defines is the one that runs.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    ///ModEnum
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F344ECB0-8C1E-4173-B3C9-D4ED45DA0FBA")]
    public enum ModEnum
    {
        /// <summary>
        /// Named values start at 1, not 0, so a default(ModEnum) of 0 matches none of these names.
        /// </summary>
        MDS11000 = 1,
        MDS14000 = 2,
        MDS15000 = 3,
        MDS13000 = 4,
        ECR = 5,
    }

    /// <summary>
    ///TypeEnum
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("71EA6285-1BFD-44A9-94C9-3E31E9F34404")]
    public enum TypeEnum
    {
        /// <summary>
        /// Two named values, 1 and 2; like the other enums here it carries a Guid so it can be
        /// identified in the type library.
        /// </summary>
        RS232 = 1,
        LAN = 2,
    }

    /// <summary>
    ///ComEnum
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("ACCB7892-B173-43B3-B885-56BF8F57A4B3")]
    public enum ComEnum
    {
        /// <summary>
        /// The type of the CommPort property below; values 1 to 4 map directly to the names.
        /// </summary>
        COM1 = 1,
        COM2 = 2,
        COM3 = 3,
        COM4 = 4,
    }

    /// <summary>
    ///TCPOCX3Class
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("C3639507-6596-44C9-AD5A-D0DD97F42CD4")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(32)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("TCPOCX.__TCPOCX3\0\0")]
    public class TCPOCX3Class : TCPOCX._TCPOCX3, TCPOCX.TCPOCX3, TCPOCX.__TCPOCX3_Event
    {

        /// <summary>
        /// Like every method of this class, this has no managed body: the runtime routes the call
        /// to the COM object, and DispId is the dispatch ID used for it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809352)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OpenConnection([System.Runtime.InteropServices.In()] short NewPort);

        /// <summary>
        /// The result is marshaled back as a BSTR into a managed string; the short Index argument
        /// is passed as is.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809355)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string ReadIP([System.Runtime.InteropServices.In()] short Index);

        [System.Runtime.InteropServices.DispIdAttribute(1610809356)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadOffScale();

        [System.Runtime.InteropServices.DispIdAttribute(1610809366)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CloseConnection();

        /// <summary>
        /// Getter and setter share one dispatch ID, which makes them the two halves of the CommPort
        /// property, typed by ComEnum.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern TCPOCX.ComEnum get_CommPort();

        /// <summary>
        /// Setter takes the value by ref with In and Out, so the COM side receives the caller's
        /// variable and may write a value back into it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void set_CommPort(
                        [System.Runtime.InteropServices.In()]
                        [System.Runtime.InteropServices.Out()]
                        ref TCPOCX.ComEnum p0);

        /// <summary>
        /// IP strings are passed as BSTR; this and most methods below return only a bool and
        /// declare no out parameter for data.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809369)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadScaleInfo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809370)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteScaleInfo(
                        [System.Runtime.InteropServices.In()] byte ModelID, 
                        [System.Runtime.InteropServices.In()] byte VerionID, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string SerialNumber, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809371)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool EraseE2prom([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809372)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool DefaultEErom([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809373)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteLockTimerPass(
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string SerialNo, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809374)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadLockTimerPass([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        /// <summary>
        /// LockTimerValue is in/out by ref, so the caller's float can be changed by the call,
        /// unlike the by-value float of WriteFactorNumber.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809375)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteLockTimer(
                        [System.Runtime.InteropServices.In()]
                        [System.Runtime.InteropServices.Out()]
                        ref float LockTimerValue, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809376)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadLockTimer([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809377)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteDescription(
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ShopName, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Endmessage, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809378)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadDescription([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809379)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ManagerLockOn([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809380)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ManagerLockOff([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809381)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetLockFlag(
                        [System.Runtime.InteropServices.In()] byte BitLock, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809382)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteClockDate(
                        [System.Runtime.InteropServices.In()] byte CurrentMin, 
                        [System.Runtime.InteropServices.In()] byte CurrentHour, 
                        [System.Runtime.InteropServices.In()] byte CurrentDay, 
                        [System.Runtime.InteropServices.In()] byte CurrentMonth, 
                        [System.Runtime.InteropServices.In()] short CurrentYear, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809383)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadClockDate([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        /// <summary>
        /// Four bytes go by value. The two object parameters are marshaled as VARIANTs, and
        /// ChangeDivisionAcc is in/out, so the callee can replace the caller's object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809384)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteAccessCode(
                        [System.Runtime.InteropServices.In()] byte IDAcc, 
                        [System.Runtime.InteropServices.In()] byte BoudRate, 
                        [System.Runtime.InteropServices.In()] byte RenameMemoryAcc, 
                        [System.Runtime.InteropServices.In()] byte RenameShopNameAcc, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ChangeClockDateAcc, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object ChangeDivisionAcc, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809385)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteFactorNumber(
                        [System.Runtime.InteropServices.In()] float FactorNumber, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809386)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadFactorNumber([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809387)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadManagerLock([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809388)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WritePavilionNumber(
                        [System.Runtime.InteropServices.In()] byte IDNo, 
                        [System.Runtime.InteropServices.In()] byte PavilionNo, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809389)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadWeight([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        /// <summary>
        /// Mixes short, float, double and bool arguments with two BSTR strings; they must be given
        /// in exactly this order and with these types to match the COM signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809390)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool WriteDirectMemory(
                        [System.Runtime.InteropServices.In()] short MemoryNo, 
                        [System.Runtime.InteropServices.In()] short MemoryType, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string MemoryName, 
                        [System.Runtime.InteropServices.In()] float UntiPrice, 
                        [System.Runtime.InteropServices.In()] double GPrice, 
                        [System.Runtime.InteropServices.In()] double GWeight, 
                        [System.Runtime.InteropServices.In()] bool ChangG, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809391)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadDirectMemory(
                        [System.Runtime.InteropServices.In()] short MemoryNo, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        /// <summary>
        /// Pairs a bool flag with the IP string; ActivateScale and ActivateScale2 below take the
        /// same two values in the reverse order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809392)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadSaleMemory(
                        [System.Runtime.InteropServices.In()] bool BeforSale, 
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809393)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadDisplay([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809394)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadVersion([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr);

        /// <summary>
        /// Returns a double, which is the same type that ReadSalePacket and ChangeToReadState take
        /// as their index.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809399)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern double ISExistNewSalePacket();

        /// <summary>
        /// Takes a double index and returns a BSTR converted to a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809400)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string ReadSalePacket([System.Runtime.InteropServices.In()] double Index);

        [System.Runtime.InteropServices.DispIdAttribute(1610809401)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ChangeToReadState([System.Runtime.InteropServices.In()] double Index);

        [System.Runtime.InteropServices.DispIdAttribute(1610809402)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern short Convert([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string msg);

        [System.Runtime.InteropServices.DispIdAttribute(1610809403)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern string SaleConvert([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string msg);

        /// <summary>
        /// Takes a single string and returns nothing, so any result is visible only through other
        /// calls or events.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809405)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void BufferProcessing([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string InputStr);

        [System.Runtime.InteropServices.DispIdAttribute(1610809406)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ManageEVRecieve();

        /// <summary>
        /// The return value is marshaled as a VARIANT into object; callers must check its runtime
        /// type before using it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809408)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern object Answer([System.Runtime.InteropServices.In()] byte Nom);

        /// <summary>
        /// Same byte-in, VARIANT-out shape as Answer, with its own dispatch ID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809409)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern object SaleAnswer([System.Runtime.InteropServices.In()] byte Nom);

        /// <summary>
        /// Addresses the device by a byte ID rather than by an IP string, as SetScaleID below also
        /// does.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809410)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ReadCalibInfo([System.Runtime.InteropServices.In()] byte DeviceID);

        [System.Runtime.InteropServices.DispIdAttribute(1610809411)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool SetScaleID(
                        [System.Runtime.InteropServices.In()] byte DeviceID, 
                        [System.Runtime.InteropServices.In()] byte NewID);

        /// <summary>
        /// Same parameter list as ActivateScale2; only the dispatch ID differs, so the two reach
        /// different COM members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809412)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ActivateScale(
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr, 
                        [System.Runtime.InteropServices.In()] bool BeforSale);

        [System.Runtime.InteropServices.DispIdAttribute(1610809413)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool ActivateScale2(
                        [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IPStr, 
                        [System.Runtime.InteropServices.In()] bool BeforSale);

        /// <summary>
        /// Takes no arguments and returns nothing; it pairs with DeActiveTimer below, which is
        /// likewise parameterless.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809414)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ActiveTimer();

        /// <summary>
        /// Last member of the class; like the rest it is declared virtual extern with an
        /// InternalCall body that the runtime supplies.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809415)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void DeActiveTimer();
    }
}
