/*
 * Groups a numeric id with salt and password strings for an encryption setting. The only
 * constructor requires all three values.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.BizSettings
{
	[DataContract]
	public class EncryptionParameters
	{
		public EncryptionParameters(int id, string salt, string password)
		{
			Id = id;
			Salt = salt;
			Password = password;
		}

		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public string Salt { get; set; }
		[DataMember]
		public string Password { get; set; }
	}
}
