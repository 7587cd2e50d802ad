/*
 * Serializes objects to and from MessagePack bytes with one shared options set, so data made by
 * ToMessagePackData should be read with FromMessagePackData.
 */
namespace jalneLio.Common
{
	public static class MessagePackExtensions
	{
		private static readonly MessagePack.MessagePackSerializerOptions Options;

		static MessagePackExtensions()
		{
			// Resolvers are consulted in order: the native Guid, decimal and DateTime formatters
			// come before the contractless resolver. The contractless resolver handles types
			// without MessagePack attributes, including private members.
			var resolver = MessagePack.Resolvers.CompositeResolver.Create(
				MessagePack.Resolvers.NativeGuidResolver.Instance,
				MessagePack.Resolvers.NativeDecimalResolver.Instance,
				MessagePack.Resolvers.NativeDateTimeResolver.Instance,
				MessagePack.Resolvers.ContractlessStandardResolverAllowPrivate.Instance);
			
			// LZ4 block-array compression is applied on write and expected on read.
			Options = MessagePack.MessagePackSerializerOptions.Standard
				.WithCompression(MessagePack.MessagePackCompression.Lz4BlockArray)
				.WithResolver(resolver);
		}

		public static byte[] ToMessagePackData(this object obj)
		{
			return MessagePack.MessagePackSerializer.Serialize(obj, Options);
		}

		public static T FromMessagePackData<T>(this byte[] data)
		{
			return MessagePack.MessagePackSerializer.Deserialize<T>(data, Options);
		}
	}
}
