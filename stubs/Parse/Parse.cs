// Stands in for the Parse cloud save SDK: client and server at once. Objects are kept per class in a JSON
// file (PARSE_STORE_FILE, default parse-store.json in persistentDataPath), so a later start or another
// device restores from it. Get<T> converts stored values as the real client does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode { ObjectNotFound = 101 }

		public ErrorCode Code { get; private set; }

		public ParseException(ErrorCode code, string message) : base(message) { Code = code; }
	}

	public class ParseObject
	{
		internal readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }
		public DateTime? CreatedAt { get; internal set; }
		public DateTime? UpdatedAt { get; internal set; }

		public ParseObject(string className) { ClassName = className; }

		public object this[string key] {
			get { return data[key]; }
			set { data[key] = value; }
		}

		public T Get<T>(string key) { return (T)To(data[key], typeof(T)); }

		// Numbers, strings and lists of the stored form become the asked type.
		static object To(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IList<>)) {
				var e = t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
				foreach (var x in (IEnumerable)v) list.Add(To(x, e));
				return list;
			}
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className, new KeyValuePair<string, object>[0], null); }

		public Task SaveAsync() { return ParseStore.Run(() => ParseStore.Save(this)); }

		public Task DeleteAsync() { return ParseStore.Run(() => ParseStore.Delete(this)); }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly KeyValuePair<string, object>[] where;
		readonly string order;

		internal ParseQuery(string className, KeyValuePair<string, object>[] where, string order)
		{
			this.className = className;
			this.where = where;
			this.order = order;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return new ParseQuery<T>(className, where.Append(new KeyValuePair<string, object>(key, value)).ToArray(), order);
		}

		public ParseQuery<T> OrderByDescending(string key) { return new ParseQuery<T>(className, where, key); }

		/// <summary>
		/// The store is read during this call, so the task comes back already finished, unlike the
		/// Parse client, which queries the server and finishes the task later.
		/// </summary>
		public Task<T> FirstAsync()
		{
			var found = ParseStore.Find(className, where, order);
			if (found == null) return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));
			return Task.FromResult((T)found);
		}

		// A failed query (the store can't be read) faults the task, as the client's does when offline.
		public Task<T> FirstOrDefaultAsync() { return ParseStore.Run(() => (T)ParseStore.Find(className, where, order)); }
	}

	// The server's side: the whole store is one JSON object { className: [ { objectId, createdAt, updatedAt, fields } ] }.
	static class ParseStore
	{
		static readonly object gate = new object();

		static string FilePath {
			get {
				var p = Environment.GetEnvironmentVariable("PARSE_STORE_FILE");
				return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "parse-store.json") : p;
			}
		}

		internal static Task Run(Action a) { return Run<object>(() => { a(); return null; }); }

		/// <summary>
		/// The work runs on the calling thread before this returns, so SaveAsync, DeleteAsync and
		/// FirstOrDefaultAsync hand back a task that is already completed or faulted. The Parse
		/// client instead sends a request and completes the task only when the server answers.
		/// </summary>
		internal static Task<T> Run<T>(Func<T> f)
		{
			try { return Task.FromResult(f()); }
			catch (Exception e) { return Task.FromException<T>(e); }
		}

		static JsonObject Load() { return File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject(); }

		static void Write(JsonObject root)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, root.ToJsonString());
		}

		static JsonArray Class(JsonObject root, string name)
		{
			if (root[name] == null) root[name] = new JsonArray();
			return root[name].AsArray();
		}

		static JsonNode Record(JsonArray list, string id) { return id == null ? null : list.FirstOrDefault(r => (string)r["objectId"] == id); }

		static ParseException NotFound() { return new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found."); }

		internal static void Save(ParseObject o)
		{
			lock (gate) {
				var root = Load();
				var list = Class(root, o.ClassName);
				var now = DateTime.UtcNow;
				var rec = Record(list, o.ObjectId);
				if (rec == null) {
					if (o.ObjectId != null) throw NotFound();
					o.ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
					o.CreatedAt = now;
					rec = new JsonObject { ["objectId"] = o.ObjectId, ["createdAt"] = now };
					list.Add(rec);
				}
				o.UpdatedAt = now;
				rec["updatedAt"] = now;
				var fields = new JsonObject();
				foreach (var kv in o.data) fields[kv.Key] = JsonSerializer.SerializeToNode(kv.Value);
				rec["fields"] = fields;
				Write(root);
			}
		}

		internal static void Delete(ParseObject o)
		{
			lock (gate) {
				var root = Load();
				var list = Class(root, o.ClassName);
				var rec = Record(list, o.ObjectId);
				if (rec == null) throw NotFound();
				list.Remove(rec);
				Write(root);
			}
		}

		internal static ParseObject Find(string className, KeyValuePair<string, object>[] where, string order)
		{
			List<ParseObject> found;
			lock (gate) {
				found = Class(Load(), className)
					.Where(r => where.All(w => JsonNode.DeepEquals(r["fields"][w.Key], JsonSerializer.SerializeToNode(w.Value))))
					.Select(r => Make(className, r)).ToList();
			}
			if (order != null) found = found.OrderByDescending(o => SortKey(o, order)).ToList();
			return found.FirstOrDefault();
		}

		static object SortKey(ParseObject o, string key)
		{
			if (key == "updatedAt") return o.UpdatedAt;
			if (key == "createdAt") return o.CreatedAt;
			object v;
			return o.data.TryGetValue(key, out v) ? v : null;
		}

		static ParseObject Make(string className, JsonNode r)
		{
			var o = new ParseObject(className) {
				ObjectId = (string)r["objectId"],
				CreatedAt = r["createdAt"].GetValue<DateTime>(),
				UpdatedAt = r["updatedAt"].GetValue<DateTime>()
			};
			foreach (var kv in r["fields"].AsObject()) o.data[kv.Key] = Plain(kv.Value);
			return o;
		}

		// JSON as the client hands it on: whole numbers long, others double, lists List<object>.
		static object Plain(JsonNode n)
		{
			if (n == null) return null;
			if (n is JsonArray a) return a.Select(Plain).ToList();
			switch (n.GetValueKind()) {
			case JsonValueKind.String: return n.GetValue<string>();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Number:
				long l;
				return n.AsValue().TryGetValue(out l) ? (object)l : n.GetValue<double>();
			}
			return n.ToJsonString();
		}
	}
}
