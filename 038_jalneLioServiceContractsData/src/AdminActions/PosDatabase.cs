/*
 * Result of looking up POS database paths: a list of paths, an error message, or both.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class PosDatabase
	{
		/// <summary>
		/// Private parameterless constructor for serializers only.
		/// </summary>
		private PosDatabase()
		{
		}

		public PosDatabase(IList<string> databasePaths)
		{
			DatabasePaths = databasePaths;
		}

		/// <summary>
		/// The error-only form leaves DatabasePaths null, so readers must check it before
		/// enumerating.
		/// </summary>
		public PosDatabase(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}

		public PosDatabase(IList<string> databasePaths, string errorMessage)
		{
			DatabasePaths = databasePaths;
			ErrorMessage = errorMessage;
		}

		[ProtoMember(1)]
		[DataMember]
		public IList<string> DatabasePaths { get; private set; }

		[ProtoMember(2)]
		[DataMember]
		public string ErrorMessage { get; set; }
	}
}
