/*
 * Base for export contracts that expose their properties by name. This lets generic code list
 * names, read values, learn types and map names to database columns without reflection. The base
 * knows only Id and Revision. Subclasses extend the lookup by overriding the virtual methods, and
 * ToString walks GetPropertyNames and GetPropertyValue to print every property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace jalneLio.Service.Contracts.Data
{
	[Serializable]
	[DataContract]
	public abstract class CompanyExportDataContract : ICompanyExportDataContract
	{
		#region ICompanyExportDataContract
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public long Revision { get; set; }
		#endregion

		/// <summary>
		/// Lookup is by exact, case-sensitive name. For example, "id" is not found and throws
		/// ArgumentOutOfRangeException, with a message that names the property and the concrete
		/// type.
		/// </summary>
		public virtual object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				default:
					throw new ArgumentOutOfRangeException("propName", propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
			}
		}

		public virtual string[] GetPropertyNames()
		{
			return PropertyNames;
		}

		public virtual IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}

		/// <summary>
		/// Falls back to the property name itself. With an empty map, "Revision" returns
		/// "Revision". With a map that lacks the key, the name is also returned unchanged.
		/// </summary>
		public string GetPropertyDbColumnName(string propertyName)
		{
			if (PropertyDbColumnNames.Count == 0)
			{
				return propertyName;
			}
			string dbColumnName;
			if (!PropertyDbColumnNames.TryGetValue(propertyName, out dbColumnName))
			{
				return propertyName;
			}
			return dbColumnName;
		}

		/// <summary>
		/// Subclasses override this to supply their column mapping. The base map is empty.
		/// </summary>
		protected virtual IReadOnlyDictionary<string, string> PropertyDbColumnNames
		{
			get { return PropertyDbColumnNamesInner; }
		}

		public override string ToString()
		{
			var sb = new StringBuilder(GetType().Name).Append(": ");
			foreach (var name in GetPropertyNames())
			{
				sb.Append(name).Append(": '");
				string lowerName = name.ToLowerInvariant();
				// Values of properties whose lowercased names contain password, hash, key or json
				// print as ****. For example, "ApiKey" matches "key" and is masked.
				if (lowerName.Contains("password") || lowerName.Contains("hash") || lowerName.Contains("key") || lowerName.Contains("json"))
				{
					sb.Append("****");
				}
				else
				{
					sb.Append(GetPropertyValue(name));
				}
				sb.Append("', ");
			}
			if (PropertyNames.Length > 0)
			{
				// Removes the final ", " and ends with a period, giving for instance "X: Id: '…',
				// Revision: '…'."
				sb.Remove(sb.Length - 2, 2).Append(".");
			}
			return sb.ToString();
		}



		private static readonly string[] PropertyNames = {
			"Id",
			"Revision",
		};

		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
		{
			{ "Id", typeof(Guid) },
			{ "Revision", typeof(long) },
		};

		private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string>
		{
		};
	}
}
