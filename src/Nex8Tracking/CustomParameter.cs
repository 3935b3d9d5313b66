using Nex8Tracking.Internal.Serialize;

namespace Nex8Tracking
{
	/// <summary>
	/// One named value of a custom event, sent as {"name":"value"}.
	/// </summary>
	public sealed class CustomParameter : JsonObject
	{
		public CustomParameter(string name, string value)
		{
			Put(name, value);
		}
	}
}
