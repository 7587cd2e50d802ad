using System;

namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// Extension helpers for entity contracts that are shared by many entity types.
	/// </summary>
	public static class EntitiesExtensions
	{
		#region ILogicallyDeletable extensions

		/// <summary> Помечает/снимает отметку об удалении
		/// </summary>
		/// <param name="subject">subject</param>
		/// <param name="delete">true – мечается, false - нет</param>
		/// <returns>Отметка была установлена</returns>
		public static bool MarkDeleted(this ILogicallyDeletable subject, bool delete)
		{
			// Returns false and leaves WhenDeleted untouched when the flag already has the
			// requested value, so a repeated call keeps the first deletion time.
			if (subject.IsDeleted == delete)
			{
				return false;
			}
			subject.IsDeleted = delete;
			// The deletion time is set only while the entity is marked deleted, and it is cleared
			// on restore.
			subject.WhenDeleted = delete ? (DateTime?) SystemTime.Now : null;
			return true;
		}

		#endregion

	}
}
