/*
 * Defines a read-only view of an SMS template with an optional confirmation prefix and suffix per
 * culture, and a repository that reports whether a matching template exists.
 */
using System;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISmsTemplatesFront
    {
        public Guid Id { get; }
        public string? ConfirmationSmsPrefix { get; }
        public string? ConfirmationSmsSuffix { get; }
        public string CultureName { get; }
    }
    
    public interface ISmsTemplatesFrontRepository : IRepository<SmsTemplatesFront>
    {
        bool HasTemplate(ISession session, string culture, string? prefix, string? suffix);
    }
}
