/*
 * Kinds of API client; values start at 1, so default(ApiClientType) matches no member.
 */
namespace jalneLio.Domain.BO.Api
{
	public enum ApiClientType
	{
		Client = 1,

		Product = 2,

		Aggregator = 3,

		Service = 4,

		Licensed = 5,

		PosClient = 6
	}
}
