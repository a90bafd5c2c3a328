/*
 * Exposes the modem and TCP settings as static properties that load lazily from the registry
 * through CLSRegistry.Read and cache the result in a static backing field. Each field starts at a
 * sentinel (null, -1 or ""), and a getter reads the registry only while its field still looks
 * unloaded. Setters update the cache first and then write through with CLSRegistry.Write. When a
 * value is missing or can't be parsed, the getter falls back to a default without writing it back.
 * Every error is logged and swallowed, so callers always get a value.
 */
using Serilog;
using System;
using PacketParser;

namespace Modem.Settings
{
    public class ClsSettings
    {
        /// <summary>
        /// Null means not loaded yet; once a get or set fills it, the registry is not read again.
        /// </summary>
        private static bool? _enableCid;
        public static bool EnableCid
        {
            get
            {
                try
                {
                    if (!_enableCid.HasValue)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("CID_Enbl");
                        if (string.IsNullOrEmpty(val))
                        {
                            _enableCid = false;
                        }
                        else
                        {
                            try
                            {
                                // If parsing throws, the setting counts as disabled, the same as
                                // when it is missing.
                                _enableCid = val.ParseToBoolean( false);
                            }
                            catch (Exception ex)
                            {
                                _enableCid = false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                // Comparing with true turns a field left null by the outer catch into false.
                return _enableCid == true;
            }
            set
            {
                try
                {
                    _enableCid = value;
                    // Stored as "True" or "False"; the getter reads it back with ParseToBoolean.
                    Modem.Settings.CLSRegistry.Write("CID_Enbl", value.ToString());
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// Backed by short, so the values fit a 16-bit field; none = 0 is the value an
        /// uninitialized field of this type holds.
        /// </summary>
        public enum CallerIDType : short
        {
            none = 0,
            Saba = 1,
            Danje = 2,
        }

        /// <summary>
        /// -1 marks not loaded. 0 is a valid loaded result, which is why the getter tests &lt; 0.
        /// </summary>
        private static int _serialPortName = -1;
        public static int SerialPortName
        {
            get
            {
                try
                {
                    if (_serialPortName < 0)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("CID_PortNumber_R");
                        // A missing value gives 0. Other text goes through ParseToInt with 0
                        // passed as its fallback.
                        _serialPortName = string.IsNullOrEmpty(val) ? 0 : val.ParseToInt(0);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // Caching 0 here stops later gets from retrying a registry read that failed.
                    _serialPortName = 0;
                }

                return _serialPortName;
            }
            set
            {
                try
                {
                    _serialPortName = value;
                    Modem.Settings.CLSRegistry.Write("CID_PortNumber_R", Convert.ToString(value));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// -1 marks not loaded. Unlike SerialPortName, the getter below also treats 0 as unloaded.
        /// </summary>
        private static int _portSpeed = -1;
        public static int PortSpeed
        {
            get
            {
                try
                {
                    // A result of 0 or less is not treated as cached. If the read yields 0, each
                    // later get reads the registry again.
                    if (_portSpeed <= 0)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("CID_PortSpeed_R");
                        // A missing value gives 57600. Text that is present goes to ParseToInt
                        // with 0, not 57600, as its fallback argument.
                        _portSpeed = string.IsNullOrEmpty(val) ? 57600 : val.ParseToInt( 0);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // On a failed registry read the default is cached, so it is returned until a
                    // setter changes it.
                    _portSpeed = 57600;
                }

                return _portSpeed;
            }
            set
            {
                try
                {
                    _portSpeed = value;
                    Modem.Settings.CLSRegistry.Write("CID_PortSpeed_R", Convert.ToString(value));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }


        /// <summary>
        /// Null means not loaded yet, following the same lazy pattern as EnableCid.
        /// </summary>
        private static bool? _enableTcpServer = null;
        public static bool EnableTcpServer
        {
            get
            {
                try
                {
                    if (!_enableTcpServer.HasValue)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("Enable_TCP_Server");
                        if (string.IsNullOrEmpty(val))
                        {
                            _enableTcpServer = false;
                        }
                        else
                        {
                            try
                            {
                                // If parsing throws, the TCP server counts as disabled.
                                _enableTcpServer = val.ParseToBoolean(false);
                            }
                            catch (Exception ex)
                            {
                                _enableTcpServer = false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return (_enableTcpServer == true);
            }
            set
            {
                try
                {
                    _enableTcpServer = value;
                    Modem.Settings.CLSRegistry.Write("Enable_TCP_Server", value.ToString());
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// Null means not loaded yet. A missing or unparsable value disables the TCP client.
        /// </summary>
        private static bool? _enableTcpClient = null;
        public static bool EnableTcpClient
        {
            get
            {
                try
                {
                    if (!_enableTcpClient.HasValue)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("Enable_TCP_Client");
                        if (string.IsNullOrEmpty(val))
                        {
                            _enableTcpClient = false;
                        }
                        else
                        {
                            try
                            {
                                _enableTcpClient = val.ParseToBoolean( false);
                            }
                            catch (Exception ex)
                            {
                                _enableTcpClient = false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return (_enableTcpClient == true);
            }
            set
            {
                try
                {
                    _enableTcpClient = value;
                    Modem.Settings.CLSRegistry.Write("Enable_TCP_Client", value.ToString());
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// -1 marks not loaded. The getter's &lt;= 0 test makes a stored 0 be re-read on every get.
        /// </summary>
        private static int _tcpServerPortNumber = -1;
        public static int TcpServerPortNumber
        {
            get
            {
                try
                {
                    if (_tcpServerPortNumber <= 0)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("TCP_Server_PortNumber");
                        if (string.IsNullOrEmpty(val))
                        {
                            // The default 7599 matches the initial port held by TcpServerCls.
                            _tcpServerPortNumber = 7599;
                        }
                        else
                        {
                            try
                            {
                                // int.Parse throws on non-numeric text ("abc") or on values
                                // outside the int range ("99999999999"), and both cases fall back
                                // to 7599. Note that "0" parses to 0, which is returned but not
                                // kept as cached.
                                _tcpServerPortNumber = int.Parse(val);
                            }
                            catch (Exception ex)
                            {
                                _tcpServerPortNumber = 7599;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return _tcpServerPortNumber;
            }
            set
            {
                try
                {
                    _tcpServerPortNumber = value;
                    Modem.Settings.CLSRegistry.Write("TCP_Server_PortNumber", Convert.ToString(value));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// -1 marks not loaded. The rules match TcpServerCls: 7599 is the default and fallback.
        /// </summary>
        private static int _tcpClientPort = -1;
        public static int TcpClientPort
        {
            get
            {
                try
                {
                    if (_tcpClientPort <= 0)
                    {
                        var val = Modem.Settings.CLSRegistry.Read("TCP_Client_Port");
                        if (string.IsNullOrEmpty(val))
                        {
                            _tcpClientPort = 7599;
                        }
                        else
                        {
                            try
                            {
                                // Text that is not numeric or is out of range throws here and is
                                // replaced by 7599.
                                _tcpClientPort = int.Parse(val);
                            }
                            catch (Exception ex)
                            {
                                _tcpClientPort = 7599;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return _tcpClientPort;
            }
            set
            {
                try
                {
                    _tcpClientPort = value;
                    Modem.Settings.CLSRegistry.Write("TCP_Client_Port", Convert.ToString(value));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// An empty string doubles as "not loaded", so an empty registry value is read again on
        /// every get.
        /// </summary>
        private static string _tcpClientIp = "";
        public static string TcpClientIp
        {
            get
            {
                try
                {
                    // Only a non-empty registry value stays cached. Until one exists, each get
                    // goes back to the registry.
                    if (string.IsNullOrEmpty(_tcpClientIp))
                    {
                        _tcpClientIp = Modem.Settings.CLSRegistry.Read("TCP_Client_IP");
                    }
                    return _tcpClientIp;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return "";
                }
            }
            set
            {
                try
                {
                    // A null value leaves the cache null, which IsNullOrEmpty treats as unloaded.
                    // CLSRegistry.Write stores null as "".
                    _tcpClientIp = value;
                    Modem.Settings.CLSRegistry.Write("TCP_Client_IP", value);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }
    }
}
