using System;

namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Describes an upgrade script: who wrote it, when and why.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class UpgradeScriptAttribute : Attribute
	{
		public int Id { get; set; }

		public string Date { get; set; }

		public string Author { get; set; }

		public string Reason { get; set; }

		/// <summary>
		/// A script of the framework rather than of the product.
		/// </summary>
		public bool IsSystem { get; set; } = true;

		/// <summary>
		/// Kept for databases that still need it; no longer listed for new ones.
		/// </summary>
		public bool IsObsolete { get; set; }
	}
}
