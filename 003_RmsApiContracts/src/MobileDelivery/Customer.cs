/*
 * Customer contract with only private setters, so every value is set once, through the constructor
 * or by deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class Customer
	{
		/// <summary>
		/// Copies each argument straight into its property with no checks, so null strings and a
		/// null id pass through unchanged.
		/// </summary>
		public Customer(
			string name,
			Guid? id,
			string cultureName,
			string middleName,
			string phone,
			string surName,
			Sex sex)
		{
			Name = name;
			Id = id;
			CultureName = cultureName;
			MiddleName = middleName;
			Phone = phone;
			SurName = surName;
			Sex = sex;
		}

		/// <summary>
		/// Nullable, so a customer without a known id serializes as null rather than Guid.Empty.
		/// </summary>
		[DataMember(Name = "id", IsRequired = false)]
		public Guid? Id { get; private set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; private set; }

		[DataMember(Name = "surName", IsRequired = false)]
		public string SurName { get; private set; }

		[DataMember(Name = "phone")]
		public string Phone { get; private set; }

		[DataMember(Name = "cultureName", IsRequired = false)]
		public string CultureName { get; private set; }

		[DataMember(Name = "middleName", IsRequired = false)]
		public string MiddleName { get; private set; }

		[DataMember(Name = "sex", IsRequired = false)]
		public Sex Sex { get; private set; }
	}
}
