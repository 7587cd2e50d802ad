using System;
using System.Collections.Generic;

namespace jalneLio.Common.ExceptionAnalyzer
{
    /// <summary>
    /// Типовой(неуникальный) провайдер правил анализа ошибок. Для работы на разных уровнях объектов в зависимости от типа правил
    /// </summary>
    public interface IExceptionRulesProvider
    {
        /// <summary>
        /// Identifies this provider's rule set, so cached rules can be kept apart per provider.
        /// </summary>
        Guid CacheId { get; }
        IList<ExceptionRule> GetAllRules();
    }
}
