/*
 * Thin static wrapper over one Redis connection for string values, with generic overloads that
 * store objects as JSON through the project's Json helpers. Every call takes a database handle
 * from the shared multiplexer instead of keeping one. Reads turn a missing key into an empty
 * string or default(T), and writes always overwrite whatever the key held.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using StackExchange.Redis;

namespace ServerHub.Redis
{
	internal static class Operations
	{
		private static string connectionString = "localhost";
		/// <summary>
		/// Connects when the class is first used. Static initializers run in textual order, so
		/// connectionString must stay declared above this line. If the connect fails, the type
		/// initializer throws and every later use of Operations fails with a
		/// TypeInitializationException.
		/// </summary>
		private static ConnectionMultiplexer redis = ConnectionMultiplexer.Connect(connectionString);
		public static string Get(string key)
		{
			IDatabase database = redis.GetDatabase();
			RedisValue value = database.StringGet(key);

			// A missing key and a stored empty string both come back as an empty string.
			if (!value.HasValue) return "";
			return value.ToString();
		}

		public static async Task<string> GetAsync(string key)
		{
			IDatabase db = redis.GetDatabase();
			RedisValue res = await db.StringGetAsync(key);

			if (!res.HasValue) return "";
			return res.ToString();
		}

		public static T Get<T>(string key)
		{
			IDatabase database = redis.GetDatabase();
			RedisValue value = database.StringGet(key);

			if (!value.HasValue) return default(T);
			// A stored JSON text is deserialized into T. A missing key gives null for reference
			// types and zero for numbers.
			return Json.FromJson<T>(value.ToString());
		}

		public static async Task<T> GetAsync<T>(string key)
		{
			IDatabase db = redis.GetDatabase();
			RedisValue res = await db.StringGetAsync(key);

			if (!res.HasValue) return default(T);
			return Json.FromJson<T>(res.ToString());
		}

		public static bool Set(string key, string value, TimeSpan? expiry = default(TimeSpan?), bool fireAndForget = false)
		{
			IDatabase database = redis.GetDatabase();
			// With FireAndForget the command is sent without waiting for a reply, so the returned
			// result is false whether or not the write happened.
			var flag = fireAndForget ? CommandFlags.FireAndForget : CommandFlags.None;
			var con = database.StringSet(key, value, expiry, When.Always, flag);
			return con;
		}

		public static async Task<bool> SetAsync(string key, string value, TimeSpan? expiry = default(TimeSpan?), bool fireAndForget = false)
		{
			IDatabase db = redis.GetDatabase();
			var flag = fireAndForget ? CommandFlags.FireAndForget : CommandFlags.None;
			var res = await db.StringSetAsync(key, value, expiry, When.Always, flag);
			return res;
		}

		public static bool Set<T>(string key, T value, TimeSpan? expiry = default(TimeSpan?), bool fireAndForget = false)
		{
			IDatabase database = redis.GetDatabase();
			var flag = fireAndForget ? CommandFlags.FireAndForget : CommandFlags.None;
			var con = database.StringSet(key, value.ToStringJson(), expiry, When.Always, flag);
			return con;
		}

		public static async Task<bool> SetAsync<T>(string key, T value, TimeSpan? expiry = default(TimeSpan?), bool fireAndForget = false)
		{
			IDatabase db = redis.GetDatabase();
			var flag = fireAndForget ? CommandFlags.FireAndForget : CommandFlags.None;
			var res = await db.StringSetAsync(key, value.ToStringJson() , expiry, When.Always, flag);
			return res;
		}

		public static bool Delete(string key, bool fireAndForget = false)
		{
			IDatabase database = redis.GetDatabase();
			var flag = fireAndForget ? CommandFlags.FireAndForget : CommandFlags.None;
			return database.KeyDelete(key, flag);
		}

		public static async Task<bool> DeleteAsync(string key, bool fireAndForget = false)
		{
			IDatabase db = redis.GetDatabase();
			var flag = fireAndForget ? CommandFlags.FireAndForget : CommandFlags.None;
			return await db.KeyDeleteAsync(key, flag);
		}
	}
}
