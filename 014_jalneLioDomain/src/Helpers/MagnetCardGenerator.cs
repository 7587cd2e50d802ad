/*
 * Produces a card number that no not-deleted magnet card uses within the company's organization or
 * network. It draws candidates from the injected generator and checks each one, making up to 100
 * attempts.
 */
using jalneLio.Common.Exceptions;
using jalneLio.Domain.BO;
using jalneLio.Domain.DAL;
using NHibernate;

namespace jalneLio.Domain.Helpers
{
    /// <summary>
    /// Класс для генерации уникальных номеров магнитных карт для компании
    /// </summary>
    public class MagnetCardGenerator
    {
        private readonly ISession session;
        private readonly Company company;
        private readonly ICardNumberGenerator cardNumberGenerator;

        public MagnetCardGenerator(ISession session, Company company, ICardNumberGenerator cardNumberGenerator)
        {
            this.session = session;
            this.company = company;
            this.cardNumberGenerator = cardNumberGenerator;
        }

        /// <summary>
        /// Возвращает уникальный номер магнитной карты для компании
        /// </summary>
        public string Get()
        {
            const int maxGenerationAttempts = 100;
            // Resolved once, before the loop, because every candidate is checked against the same
            // scope.
            var organizationOrNetwork = Repositories.OrganizationNetworkBinding.GetOrganizationOrNetwork(session, company.OrganizationOrNetworkId);
            for (int i = 0; i < maxGenerationAttempts; i++)
            {
                var cardNumber = cardNumberGenerator.Generate();
                var magnetCard = Repositories.MagnetCard.TryGetNotDeletedByNumber(session, cardNumber, organizationOrNetwork);
                // Only not-deleted cards count, so the number of a deleted card can be returned
                // again.
                if (magnetCard == null)
                {
                    return cardNumber;
                }
            }

            // Reached after 100 collisions; carries both a technical message and a localized one.
            throw new BusinessProcessException("Cannot generate unique card number", Properties.Resources.CannotGenerateUniqueCardNumber);
        }
    }
}
