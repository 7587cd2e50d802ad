/*
 * Guest profile as listed in AuthenticatePhoneResult: id, first and last name, an optional
 * birthday string, and whether the guest record is new.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "guest")]
	public sealed class Guest
	{
		public Guest(Guid id, string name, string lastName, string birthday, bool isNew)
		{
			Id = id;
			Name = name;
			LastName = lastName;
			Birthday = birthday;
            IsNew = isNew;
		}

		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "lastName", IsRequired = true)]
		public string LastName { get; set; }

        /// <summary>
        /// The only optional member; its text is passed through without any parsing here.
        /// </summary>
        [DataMember(Name = "birthday", IsRequired = false)]
        public string Birthday { get; set; }

        [DataMember(Name = "isNew", IsRequired = true)] 
        public bool IsNew { get; set; }
	}
}
