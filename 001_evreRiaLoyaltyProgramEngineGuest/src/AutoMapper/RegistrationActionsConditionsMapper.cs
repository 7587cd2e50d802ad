/*
 * Holds one lazily built AutoMapper instance configured with the registration profile, so the
 * profile's assembly scan and map setup run once and later callers reuse the same mapper.
 */
using AutoMapper;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration.AutoMapper
{
    /// <summary>
    /// Предоставляет простой в применении синглетон <see cref="IMapper"/> для маппинга действий и условий регистрации
    /// </summary>
    public class RegistrationActionsConditionsMapper
    {
        private static IMapper instance;

        public static IMapper Instance
        {
            get
            {
                // A stored mapper is returned as is; only the first access builds one.
                if (instance != null)
                {
                    return instance;
                }

                instance = new Mapper(new MapperConfiguration(x =>
                {
                    x.AddProfile(new RegistrationActionsConditionsProfile());
                }));

                return instance;
            }
        }
    }
}
