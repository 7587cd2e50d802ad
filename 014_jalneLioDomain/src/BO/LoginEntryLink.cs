using System;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Используется для обращения к записям, связанным 
	/// с сущностью, которая еще не сохранена 
	/// и не может быть связана через NHibernate напрямую
	/// </summary>
	public struct LoginEntryLink: ILoginEntryLinkedEntity
	{
		/// <summary>
		/// Lets records of a not yet saved guest be addressed by id alone.
		/// </summary>
		public LoginEntryLink( Guid loginEntryId )
		{
			LoginEntryId = loginEntryId;
		}

		public Guid LoginEntryId { get; private set; }

		/// <summary>
		/// Implicit conversions both ways let a Guid and a link be used interchangeably.
		/// </summary>
		public static implicit operator Guid( LoginEntryLink le ) => le.LoginEntryId;
		public static implicit operator LoginEntryLink( Guid id ) => new LoginEntryLink( id );
	}
}
