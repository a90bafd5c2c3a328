/*
 * Holds the one modem data layer, which starts caller-ID reading, an optional TCP server and an
 * optional TCP client from the settings, then routes their traffic. Init must run first: it stores
 * the context that OnRecieved passes to packet parsing, and it fills the server list that Send
 * writes to. Each received TCP message is parsed and also posted with a timestamp to the caller-ID
 * block, while a dropped client is replaced after a pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Threading;
using Modem.Hardwares;
using Modem.TCP;
using Modem.Settings;
using Serilog;
using System.Threading.Tasks.Dataflow;
using PacketParser.Entities;

namespace Modem.Dal
{
		public sealed class Dal
		{
				private short _Port = 0;

				/// <summary>
				/// Created lazily under Instancelock; every read of Instance takes the lock, so two
				/// threads cannot create two copies.
				/// </summary>
				private static Dal _instance = null;
				private static object Instancelock = new object();

				public Hardwares.CallerID InstanceCallerId = new Hardwares.CallerID();

				/// <summary>
				/// Filled only by Init; Send writes to these servers.
				/// </summary>
				private List<Modem.TCP.TcpServerCls> _ServersList = new List<TCP.TcpServerCls>();

				/// <summary>
				/// Clients join through OnConnect or ClientList_Add and leave in OnDisconnect.
				/// </summary>
				private List<Modem.TCP.TcpClientCls> _ClientList = new List<TCP.TcpClientCls>();


				private ModemStatus _Status = ModemStatus.CouldNotLiasten;


				private Dal()
				{
				}
				public static Dal Instance
				{
						get
						{
								lock (Instancelock)
								{
										if (_instance == null)
												_instance = new Dal();
										return _instance;
								}
						}
				}

				public short Port
				{
						get { return _Port; }
						set { _Port = value; }
				}

				public WebContextHolder Context
				{
						get;
						private set;
				}

				public ModemStatus Status
				{
						get { return this._Status; }
				}

				#region Methods

				/// <summary>
				/// Goes to the servers only, not the connected clients; a throw ends the loop, so
				/// later servers miss that packet and the error is only logged.
				/// </summary>
				public void Send(PacketParser.Packet pk)
				{
						try
						{
								foreach (var item in this._ServersList)
										item.Send(pk);
						}
						catch (Exception ex)
						{
								Log.Error(ex, "");
						}
				}


				public async Task<string> Init(PacketParser.Entities.WebContextHolder context)
				{
					this.Context = context;
					// linenumber records the last step reached, for the error log and for the
					// returned text "Line(n) result:bool" that ModemListener parses; 18 means
					// every step ran.
					int linenumber = 0;
						this._Status = ModemStatus.CouldNotLiasten;
						// Both loops run unawaited; BeginPrinting starts its loop only on its
						// first call.
						Task.Run(ModemLog.BeginPrinting);
						Task.Run(this.InstanceCallerId.BeginDataRecive);
						bool retbool = false;
						try
						{
								linenumber = 4;

								if (Modem.Settings.ClsSettings.EnableCid)
								{
									linenumber = 5;
									if (!retbool)
											retbool = await this.InstanceCallerId.Init();
										linenumber = 6;
										this._Status = retbool ? ModemStatus.Listen : ModemStatus.CouldNotLiasten;
									linenumber = 7;
								}

								linenumber = 8;
								if (Modem.Settings.ClsSettings.EnableTcpServer)
								{
									linenumber = 9;
									TcpServerCls serversList = new TcpServerCls(Settings.ClsSettings.TcpServerPortNumber, this.Context, OnRecieved);
										_ServersList.Add(serversList);

										linenumber = 10;
										// Status follows only the caller-ID result: with caller ID
										// disabled retbool stays false, so each branch leaves
										// CouldNotLiasten.
										this._Status = retbool ? ModemStatus.Listen : ModemStatus.CouldNotLiasten;
										linenumber = 11;
								}

								linenumber = 12;
								if (Modem.Settings.ClsSettings.EnableTcpClient)
								{

									linenumber = 13;
									TcpClientCls tcpclient = new TcpClientCls(context.Guid, Settings.ClsSettings.TcpClientIp, Settings.ClsSettings.TcpClientPort, OnRecieved);

									linenumber = 14;
									tcpclient.DisConnect += this.OnDisconnect;

									linenumber = 15;
									tcpclient.Connect += this.OnConnect;

									linenumber = 16;
									this._Status = retbool ? ModemStatus.Listen : ModemStatus.CouldNotLiasten;
									linenumber = 17;
								  
								}
								linenumber = 18;
						}
						catch (Exception ex)
						{
								PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{linenumber}");
						}
						return $"Line({linenumber}) result:{retbool}";
				}
		

				private void OnRecieved(TcpClientCls sender, TcpEventArgs e)
				{
						try
						{
								// Parsing runs on the thread pool, so this callback returns
								// without waiting for it.
								Task.Run(() => PacketParser.Packet.ParsePacket(this.Context, e.Bytes, sender.Guid, sender, new StringBuilder()));

								Dal.Instance.InstanceCallerId.DataRecives.Post(new Tuple<DateTime, string>(DateTime.Now, e.DataString));
						}
						catch (Exception e1)
						{
								Log.Error(e1, "");
						}
				}

				private void OnConnect(TcpClientCls sender)
				{
						try
						{
								this._ClientList.Add(sender);
						}
						catch (Exception e)
						{
								Log.Error(e, "");
						}
				}
				private void OnDisconnect(TcpClientCls sender)
				{
						try
						{
								this._ClientList.Remove(sender);
								// Besides the sender, any other client that is no longer connected
								// is dropped too.
								this._ClientList = this._ClientList.Where(e => e.Connected == true).ToList();

								Thread.Sleep(5000);

								// After a five-second wait a replacement client with the same
								// context guid is built; it enters _ClientList only when its
								// Connect fires, and its own drop repeats this cycle.
								TcpClientCls tcpclient = new TcpClientCls(sender.ContextGuid,ClsSettings.TcpClientIp, ClsSettings.TcpClientPort,OnRecieved);

								tcpclient.Connect += this.OnConnect;
								tcpclient.DisConnect += this.OnDisconnect;
						}
						catch (Exception e)
						{
								Log.Error(e, "");
						}
				}

				public void ClientList_Add(TcpClientCls item)
				{
						try
						{
								this._ClientList.Add(item);
						}
						catch (Exception e)
						{
								Log.Error(e, "");
						}
				}
				#endregion
		}
}
