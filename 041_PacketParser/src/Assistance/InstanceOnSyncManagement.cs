/*
 * Tracks which parts of a multi-part packet have arrived, keyed by the packet's Guid, and reports
 * when every part is in. PacketManager and ResetPacketManager keep separate progress in two static
 * dictionaries. An entry is removed once its part count reaches MaxLength, so the same Guid can
 * start over. Within an entry, duplicate part ids are ignored and adds are serialized by locking
 * the id list.
 */
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PacketParser.Assistance
{
	public class InstanceOnSyncManagement
	{
		/// <summary>
		/// Counts distinct part ids without checking them against any range, so any MaxLength
		/// distinct values complete the set.
		/// </summary>
		private class InnerContainer
		{
			private int Max { get; set; }
			private List<int> PacketIds = new List<int>();
			public InnerContainer(int max)
			{
				Max = max;
			}
			private bool PacketCompelete()
			{
				try
				{
					if (PacketIds.Count == Max)
						return true;
					return false;
				}
				catch (Exception exp)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exp);
					return false;
				}
			}
			public bool AddPacketId(int packetId)
			{
				try
				{
					lock (PacketIds)
					{
						if (!this.PacketIds.Contains(packetId))
							PacketIds.Add(packetId);
						return PacketCompelete();
					}
				}
				catch (Exception exp)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exp);
					return false;
				}
			}
		}
		private static ConcurrentDictionary<Guid, InnerContainer> Dic_Packet = new ConcurrentDictionary<Guid, InnerContainer>();
		private static ConcurrentDictionary<Guid, InnerContainer> Dic_Reset_Packet = new ConcurrentDictionary<Guid, InnerContainer>();



		/// <summary>
		/// Returns true only for the part that completes the set: with MaxLength 3, ids 0, 1, 1, 2
		/// give false, false, false, true. Result false discards the Guid's progress and returns
		/// false. A MaxLength of 1 or less counts as complete at once and stores nothing. An empty
		/// Guid is logged but still tracked.
		/// </summary>
		public static bool PacketManager(int PacketId, int MaxLength, Guid PacketGuid, bool Result = true)
		{
			try
			{
				if (!Result)
				{
					InstanceOnSyncManagement.InnerContainer innerContainer;
					Dic_Packet.TryRemove(PacketGuid, out innerContainer);
					return false;
				}
				
				if (PacketGuid == Guid.Empty)
					WebErrorLog.ErrorLogInstance.StartLog(new Exception("PacketGuid  is empty"));
				if (MaxLength <= 1)
					return true;
				
				// Two threads sending the first part of the same Guid can each create a container;
				// the one whose TryAdd fails adds its part to the stored container instead.
				if (!Dic_Packet.ContainsKey(PacketGuid))
				{
					InnerContainer innerContainer = new InnerContainer(MaxLength);
					bool b = innerContainer.AddPacketId(PacketId);
					if (Dic_Packet.TryAdd(PacketGuid, innerContainer))
					{
						if (b)
						{
							InstanceOnSyncManagement.InnerContainer innerContainer2;
							Dic_Packet.TryRemove(PacketGuid, out innerContainer2);
						}
						return b;
					}
				}
				InstanceOnSyncManagement.InnerContainer innerContainer3;
				Dic_Packet.TryGetValue(PacketGuid, out innerContainer3);
				bool result = innerContainer3.AddPacketId(PacketId);
				if (result)
				{
					InstanceOnSyncManagement.InnerContainer innerContainer4;
					Dic_Packet.TryRemove(PacketGuid, out innerContainer4);
				}
				return result;
			}
			catch (Exception exp)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exp);
				return false;
			}
		}
		/// <summary>
		/// Returns true only for the first part of a Guid and false for every later part, including
		/// the one that completes the set, which just clears the entry. With MaxLength 3, ids 0, 1,
		/// 2 give true, false, false, and a later 0 starts over with true.
		/// </summary>
		public static bool ResetPacketManager(int PacketId, int MaxLength, Guid PacketGuid)
		{
			try
			{
				if (MaxLength <= 1 || PacketGuid == Guid.Empty)
					return true;
				if (!Dic_Reset_Packet.ContainsKey(PacketGuid))
				{
					InnerContainer innerContainer = new InnerContainer(MaxLength);
					innerContainer.AddPacketId(PacketId);
					Dic_Reset_Packet.TryAdd(PacketGuid, innerContainer);
					return true;
				}
				InstanceOnSyncManagement.InnerContainer innerContainer2;
				Dic_Reset_Packet.TryGetValue(PacketGuid, out innerContainer2);
				if (innerContainer2.AddPacketId(PacketId))
				{
					InstanceOnSyncManagement.InnerContainer innerContainer3;
					Dic_Reset_Packet.TryRemove(PacketGuid, out innerContainer3);
				}
				return false;
			}
			catch (Exception exp)
			{
				WebErrorLog.ErrorLogInstance.StartLog(exp);
				return false;
			}
		}
	}
}
