namespace jalneLio.Common.Hibernate.Exceptions
{
	using System;
	using System.Runtime.Serialization;
	using jalneLio.Common.Exceptions;

	/// <summary>
	/// Ошибка доступа к данным.
	/// </summary>
	[Serializable]
	public class DataAccessException : DomainException
	{
		/// <summary>
		/// Set only by the constructors that take a type and by the serialization constructor; the
		/// other constructors leave it null.
		/// </summary>
		private Type dataType;

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/>.
		/// </summary>
		public DataAccessException() {}
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		public DataAccessException(string message)
			: base(message) { }
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке
		/// и ссылкой на внутреннее исключение, в результате которого возникла текущая ошибка.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="innerException">Ошибка, в результате которой возникла текущая ошибка. Параметр
		/// innerException, если он указан не равным null, содержит ссылку на внутренее
		/// исключение, в результате которого возникла текущая ошибка.</param>
		public DataAccessException(string message, Exception innerException)
			 : base(message, innerException) { }
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="endUserMessage">Текст для отображения пользователю.</param>
		public DataAccessException(string message, string endUserMessage)
			: base(message, endUserMessage) { }
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке
		/// и ссылкой на внутреннее исключение, в результате которого возникла текущая ошибка.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="endUserMessage">Текст для отображения пользователю.</param>
		/// <param name="innerException">Ошибка, в результате которой возникла текущая ошибка. Параметр
		/// innerException, если он указан не равным null, содержит ссылку на внутренее
		/// исключение, в результате которого возникла текущая ошибка.</param>
		public DataAccessException(string message, string endUserMessage, Exception innerException)
			: base(message, endUserMessage, innerException) { }
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке
		/// и ссылкой на тип данных.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="dataType">Тип данных.</param>
		public DataAccessException(string message, Type dataType) : base(message)
		{
			// The base keeps only the message; the type is carried here so handlers can tell which
			// data the failure concerns.
			this.DataType = dataType;
		}
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке
		/// и ссылкой на внутреннее исключение, в результате которого возникла текущая ошибка.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="dataType">Тип данных.</param>
		/// <param name="innerException">Ошибка, в результате которой возникла текущая ошибка. Параметр
		/// innerException, если он указан не равным null, содержит ссылку на внутренее
		/// исключение, в результате которого возникла текущая ошибка.</param>
		public DataAccessException(string message, Type dataType, Exception innerException) : base(message, innerException)
		{
			this.DataType = dataType;
		}
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке
		/// и ссылкой на внутреннее исключение, в результате которого возникла текущая ошибка.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="endUserMessage">Текст для отображения пользователю.</param>
		/// <param name="dataType">Тип данных.</param>
		public DataAccessException(string message, string endUserMessage, Type dataType) : base(message, endUserMessage)
		{
			this.DataType = dataType;
		}
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> указанным сообщением об ошибке
		/// и ссылкой на внутреннее исключение, в результате которого возникла текущая ошибка.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		/// <param name="endUserMessage">Текст для отображения пользователю.</param>
		/// <param name="dataType">Тип данных.</param>
		/// <param name="innerException">Ошибка, в результате которой возникла текущая ошибка. Параметр
		/// innerException, если он указан не равным null, содержит ссылку на внутренее
		/// исключение, в результате которого возникла текущая ошибка.</param>
		public DataAccessException(string message, string endUserMessage, Type dataType, Exception innerException)
			: base(message, endUserMessage, innerException)
		{
			this.DataType = dataType;
		}
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="DataAccessException"/> с сериализованных данных.
		/// </summary>
		/// <param name="info">Объект <see cref="SerializationInfo"/>, содержащий сериализованные данные объекта, выпавшего при выполнении.</param>
		/// <param name="context">Объект <see cref="StreamingContext"/>, содержащий контекстные сведения о нетипичных последовательностях символов исходного или целевого объекта.</param>
		protected DataAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads the "DataType" entry written by GetObjectData; the key must stay identical in
			// both places or deserialization fails to find it.
			this.DataType = info.GetValue("DataType", typeof(Type)) as Type;
		}

		/// <summary>
		/// Тип данных.
		/// </summary>
		public Type DataType {
			get {
				return this.dataType;
			}
			// Protected so derived exceptions can set the type after construction while callers
			// can only read it.
			protected set {
				this.dataType = value;
			}
		}

		/// <summary>
		/// Сохраняет состояние объекта в заданном <see cref="SerializationInfo"/>.
		/// </summary>
		/// <param name="info">Хранит сериализованные объекта данных, обработку исключений, трассировка стека, вызвавшие исключение, имя типа класса и ссылку на ресурс описания ошибки, уникальном для каждого исключения.</param>
		/// <param name="context">Источник и предназначение данного сериализованного потока. ArgumentException возникает, если контекст недопустим.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is written first so the standard exception fields travel along with
			// the extra entry.
			base.GetObjectData(info, context);
			// Must use the same "DataType" key that the serialization constructor reads back.
			info.AddValue("DataType", this.DataType);
		}
	}
}
