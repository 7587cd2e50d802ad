using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO.Exceptions
{
    /// <summary>
    /// A rule that matches an exception by type, message and stack-trace patterns and yields Code.
    /// RuleGroup and Priority are stored for ordering and grouping by the code that applies the
    /// rules.
    /// </summary>
    public class ExceptionRule : BaseRevisionEntity, IExceptionRule
    {
        protected ExceptionRule() {}
		/// <summary>
		/// Protected setters mean the patterns, group, priority and code are fixed once the rule is
		/// constructed, apart from changes made by the persistence layer.
		/// </summary>
		public ExceptionRule(Guid id, string typePattern, string messagePattern, string stackTracePattern, int ruleGroup, short priority, string code)
			: base(id)
		{
			TypePattern = typePattern;
			MessagePattern = messagePattern;
			StackTracePattern = stackTracePattern;
			RuleGroup = ruleGroup;
			Priority = priority;
			Code = code;
		}

		public virtual string TypePattern { get; protected set; }
		public virtual string MessagePattern { get; protected set; }
		public virtual string StackTracePattern { get; protected set; }
		public virtual int RuleGroup { get; protected set; }
		public virtual short Priority { get; protected set; }
		public virtual string Code { get; protected set; }

	}

	/// <summary>
	/// Приложенческое исключение. Указывает на критическое состояние оборотных средств юр. лица.
	/// </summary>
	public sealed class LegalEntityNotEnoughMoneyException : ApplicationException
	{
		/// <summary>
		/// Идентификатор юр. лица.
		/// </summary>
		public Guid LegalEntityId { get; private set; }

		/// <summary>
		/// Имя юр. лица.
		/// </summary>
		public string LegalEntityName { get; private set; }

		/// <summary>
		/// Тип счета юр. лица.
		/// </summary>
		public LegalEntityWalletType WalletType { get; private set; }

		/// <summary>
		/// Создает исключение.
		/// </summary>
		/// <param name="legalEntityId">Идентификатор юр. лица.</param>
		/// <param name="legalEntityName">Имя юр. лица.</param>
		/// <param name="walletType">Тип счета юр. лица.</param>
		public LegalEntityNotEnoughMoneyException(Guid legalEntityId, string legalEntityName, LegalEntityWalletType walletType)
		{
			// Only the identifying data is kept; no message is passed to the base exception.
			LegalEntityId = legalEntityId;
			LegalEntityName = legalEntityName;
			WalletType = walletType;
		}
	}
}
