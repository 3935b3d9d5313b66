/*
 * Writes a list of JsonObject as a JSON array, joining each element's ToJsonString with commas;
 * JsonObject.Put takes it as a nested value, and an empty list gives [].
 */
using System.Collections.Generic;
using System.Text;

namespace Nex8Tracking.Internal.Serialize
{
	/// <summary>
	/// A JSON array of objects, in list order.
	/// </summary>
	public class JsonObjectArray
	{
		private readonly List<JsonObject> list;

		public JsonObjectArray(List<JsonObject> list)
		{
			this.list = list;
		}

		public string ToJsonString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(list[i].ToJsonString());
			}
			return sb.Append(']').ToString();
		}
	}
}
