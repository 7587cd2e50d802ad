/*
 * Lazily builds and caches one AutoMapper mapper, configured only with
 * OrderActionsConditionsProfile, in a static field shared by all callers.
 */
namespace evreRia.LoyaltyProgramEngine.Orders.AutoMapper
{
	using global::AutoMapper;

	/// <summary>Мапер действий и условий на действия и условия относящиеся к заказу.</summary>
	public class OrderActionsConditionsMapper
    {
        private static IMapper instance;

        /// <summary>
        /// The first read creates and stores the mapper, and later reads return that same instance.
        /// </summary>
        public static IMapper Instance => instance ?? (instance = new Mapper(new MapperConfiguration(x =>
                                                                                {
                                                                                    x.AddProfile(
                                                                                        new OrderActionsConditionsProfile());
                                                                                })));
    }
}
