/*
 * Holds a wallet's name, program type, active flag and custom bonus name for cheque templates,
 * filled either from JSON or from a WalletInfo through a ConvertContext. IsInteger is true only
 * for the Product program type.
 */
using System;
using jalneLio.Common.Enums;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
	/// <summary>
	/// Кошелек
	/// </summary>
	public sealed class Wallet
	{
		/// <summary>
		/// Имя
		/// </summary>
		[PublicAPI]
		public string Name { get; private set;  }

		/// <summary>
		/// Тип программы
		/// </summary>
		[PublicAPI]
		public ProgramType ProgramType { get; private set; }

		/// <summary>
		/// Пользовательское название бонусов
		/// </summary>
		[PublicAPI]
		[CanBeNull]
		public string CustomBonusName { get; private set; }

		/// <summary>
		/// Кошелек в целых числах
		/// </summary>
		[PublicAPI]
		public bool IsInteger => ProgramType == ProgramType.Product;
		
		/// <summary>
		/// Активен ли кошелек
		/// </summary>
		[PublicAPI]
		public bool IsActive { get; set; }

		[JsonConstructor]
		public Wallet(string name, ProgramType programType, bool isActive, [CanBeNull] string customBonusName)
		{
			this.Name = name;
			this.ProgramType = programType;
			this.IsActive = isActive;
			this.CustomBonusName = customBonusName;
		}

		public Wallet([NotNull] ConvertContext context, [NotNull] WalletInfo walletInfo)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}
			if (walletInfo == null)
			{
				throw new ArgumentNullException(nameof(walletInfo));
			}
			// Registers this instance for walletInfo before the fields are copied. Wallet does not
			// override equality, so the uw.Wallet == wallet lookup in
			// RefillChequeAndNotificationBase matches only the same instance.
			context.Register(walletInfo, this);
			this.Name = walletInfo.ProgramName;
			this.ProgramType = walletInfo.ProgramType;
			this.IsActive = walletInfo.IsActive;
			this.CustomBonusName = walletInfo.CustomBonusName;
		}
	}
}
