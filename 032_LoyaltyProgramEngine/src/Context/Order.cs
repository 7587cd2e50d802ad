namespace LoyaltyProgramEngine.Context
{
	using System;
	using System.Collections.Generic;
	using Brarovo.Framework.Common;

	/// <summary>
	/// Заказ.
	/// </summary>
	public class Order
	{
		/// <summary>
		/// orderNumber is stored in Number. Several Guid? parameters sit close together, so mixing
		/// them up by position still compiles. None of the arguments is checked for null here.
		/// </summary>
		public Order(Guid id, AuthType authType, string authCredential, IList<OrderItem> items, DateTimeOffset openTime,
			DateTimeOffset? closeTime, decimal sumAfterDiscount, Guid? orderTypeId, string orderTypeName, string pointOfSaleGroupName,
			int? orderNumber, Guid? terminalGroupId, bool isSplitBill, Guid? priceCategoryId)
		{
			this.Id = id;
			this.AuthType = authType;
			this.AuthCredential = authCredential;
			// Callers see the items only through IReadOnlyCollection.
			this.Items = items.AsReadOnly();
			this.OpenTime = openTime;
			this.CloseTime = closeTime;
			this.SumAfterDiscount = sumAfterDiscount;
			this.OrderTypeId = orderTypeId;
			this.OrderTypeName = orderTypeName;
			this.PointOfSaleGroupName = pointOfSaleGroupName;
			this.TerminalGroupId = terminalGroupId;
			this.Number = orderNumber;
			this.IsSplitBill = isSplitBill;
			this.PriceCategoryId = priceCategoryId;
		}

		/// <summary>
		///		Идентификатор заказа.
		/// </summary>
		public Guid Id
		{
			get;
		}

		/// <summary>
		/// Тип авторизации.
		/// </summary>
		public AuthType AuthType
		{
			get;
		}

		/// <summary>
		/// Строка авторизации.
		/// </summary>
		public string AuthCredential
		{
			get;
		}

		/// <summary>
		///		Позиции в записи.
		/// </summary>
		public IReadOnlyCollection<OrderItem> Items
		{
			get;
		}

		/// <summary>
		///		Дата создания заказа.
		/// </summary>
		public DateTimeOffset OpenTime
		{
			get;
		}

		/// <summary>
		///		Дата закрытия заказа.
		/// </summary>
		public DateTimeOffset? CloseTime
		{
			get;
		}

		/// <summary>
		///		Сумма заказа после применения скидок.
		/// </summary>
		public decimal SumAfterDiscount
		{
			get;
		}

		/// <summary>
		/// Имя группы торговых предприятий
		/// </summary>
		public string PointOfSaleGroupName
		{
			get;
		}

		/// <summary>
		/// Идентификатор группы терминалов
		/// </summary>
		public Guid? TerminalGroupId
		{
			get;
		}

		/// <summary>
		///		Id типа заказа из RMS. 
		/// </summary>
		public Guid? OrderTypeId
		{
			get;
		}

		/// <summary>
		///		Имя типа заказа.
		/// </summary>
		public string OrderTypeName
		{
			get;
		}

		private string idString;

		public string IdString
		{
			// Built on first read and then cached. Id never changes, so the cached text never goes
			// stale. Concurrent first reads may each build it, and all get the same text.
			get { return (idString ?? (idString = this.Id.ToString())); }
		}

		/// <summary>
		/// Номер заказа (чека).
		/// </summary>
		public int? Number
		{
			get;
		}

		/// <summary>
		/// Заказ закрыт с использованием складничения.
		/// </summary>
		public bool IsSplitBill
		{
			get;
		}

		/// <summary>
		/// Идентификатор ценовой категории заказа
		/// </summary>
		public Guid? PriceCategoryId
		{
			get;
		}
	}
}
