namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Fragmentation of one index partition, as read from the database.
	/// </summary>
	public class DbIndexInfo
	{
		public virtual int ObjectId { get; set; }

		public virtual string TableName { get; set; }

		public virtual string SchemaName { get; set; }

		public virtual int IndexId { get; set; }

		public virtual string IndexName { get; set; }

		public virtual int PartitionNumber { get; set; }

		public virtual double AvgFragmentationPercent { get; set; }

		public virtual long IndexSizeKb { get; set; }

		public override string ToString()
		{
			// Example: "dbo.Orders.IX_Date (partition 1): 37.5%, 2048 KB". The percent keeps at
			// most two decimals.
			return $"{SchemaName}.{TableName}.{IndexName} (partition {PartitionNumber}): {AvgFragmentationPercent:0.##}%, {IndexSizeKb} KB";
		}
	}
}
