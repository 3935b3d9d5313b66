// Stands in for the MsgPack library's ObjectPacker: packing is handed on to the MessagePack package
// (contractless resolver: public fields and properties by name).
using System;
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options = ContractlessStandardResolver.Options;

		public byte[] Pack(object o) { return MessagePackSerializer.Serialize(o.GetType(), o, Options); }

		public object Unpack(Type type, byte[] buf) { return MessagePackSerializer.Deserialize(type, buf, Options); }
	}
}
