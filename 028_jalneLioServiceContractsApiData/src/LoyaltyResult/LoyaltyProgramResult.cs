/*
 * Per-program part of a loyalty result. It holds the program's id and name, its discounts, Upsale
 * suggestions, free product groups, combo specification ids and combos, and whether a certificate
 * needs activating. The constructor fixes every value, and each stays read-only to other code.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class LoyaltyProgramResult
	{
		public LoyaltyProgramResult(
			Guid programId,
			string name,
			DiscountOperation[] discounts,
			Upsale[] upsales,
			FreeProductsGroup[] freeProducts,
			Guid[] availableComboSpecifications,
			AvailableCombo[] availableCombos,
			bool needToActivateCertificate)
		{
			ProgramId = programId;
			// The name and every array are checked for null and throw ArgumentNullException. Empty
			// arrays pass, so a program that yields nothing of a kind must be given an empty
			// array.
			Name = name ?? throw new ArgumentNullException(nameof(name));
			Discounts = discounts ?? throw new ArgumentNullException(nameof(discounts));
			Upsales = upsales ?? throw new ArgumentNullException(nameof(upsales));
			FreeProducts = freeProducts ?? throw new ArgumentNullException(nameof(freeProducts));
			AvailableComboSpecifications = availableComboSpecifications ?? throw new ArgumentNullException(nameof(availableComboSpecifications));
			AvailableCombos = availableCombos ?? throw new ArgumentNullException(nameof(availableCombos));
			NeedToActivateCertificate = needToActivateCertificate;
		}

		[DataMember(Name = "programId")]
		public Guid ProgramId { get; private set; }

		[DataMember(Name = "name")]
		public string Name { get; private set; }

		[DataMember(Name = "discounts")]
		public DiscountOperation[] Discounts { get; private set; }

		[DataMember(Name = "upsales")]
		public Upsale[] Upsales { get; private set; }

		[DataMember(Name = "freeProducts")]
		public FreeProductsGroup[] FreeProducts { get; private set; }

		/// <summary>
		/// This member holds only Guid ids, while availableCombos carries full AvailableCombo
		/// objects.
		/// </summary>
		[DataMember(Name = "availableComboSpecifications")]
		public Guid[] AvailableComboSpecifications { get; private set; }

		[DataMember(Name = "availableCombos")]
		public AvailableCombo[] AvailableCombos { get; private set; }

		[DataMember(Name = "needToActivateCertificate")]
		public bool NeedToActivateCertificate { get; private set; }
	}
}
