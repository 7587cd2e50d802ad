/*
 * An entity that records one service start: the time it began and a version string.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public class ServiceStartHistory : BaseEntity
	{
		public virtual DateTime StartTime { get; set; }

		public virtual string Version { get; set; }
	}
}
