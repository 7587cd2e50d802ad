/*
 * Holds one pass image as an optional identifier, image data kept as a string, a file name and an
 * image kind. All four values come from the constructor, and each is marked required in both
 * serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	[ProtoContract]
	public class AppleWalletImage
	{
		private AppleWalletImage() { }

		/// <summary>
		/// Arguments are stored unchecked, so a null id or null strings pass through unchanged.
		/// </summary>
		public AppleWalletImage( Guid? id, string imageData, string fileName, AppleWalletImageType imageType )
		{
			Id = id;
			ImageData = imageData;
			FileName = fileName;
			ImageType = imageType;
		}

		/// <summary>
		/// Nullable, so an image can travel without an identifier even though the member is marked
		/// required.
		/// </summary>
		[DataMember( Name = "id", IsRequired = true )]
		[ProtoMember( 1, IsRequired = true )]
		public Guid? Id { get; protected set; }

		/// <summary>
		/// Image content is kept as text, not bytes, in both wire formats.
		/// </summary>
		[DataMember( Name = "imageData", IsRequired = true )]
		[ProtoMember( 2, IsRequired = true )]
		public string ImageData { get; protected set; }

		[DataMember( Name = "fileName", IsRequired = true )]
		[ProtoMember( 3, IsRequired = true )]
		public string FileName { get; protected set; }

		[DataMember( Name = "imageType", IsRequired = true )]
		[ProtoMember( 4, IsRequired = true )]
		public AppleWalletImageType ImageType { get; protected set; }
	}
}
