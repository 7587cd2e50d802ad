/*
 * Extends ExtendedLogger with an entity id. The constructor builds a message template that puts
 * the entity field before the message and pushes the id as a named field, and SetEntityId pushes
 * the field again when the id changes. The per-call overloads take an explicit entity id and pass
 * it as a template argument ahead of the message, and the time variants put method and execution
 * time first. LogExecutionTime hands Util a time template that is the inherited "{method}"
 * followed by the entity field.
 */
using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Логгер 
    /// </summary>
    public class EntityIdBasedLogger<TEntityId> : ExtendedLogger
    {
        /// <summary>
        /// Built as the base "{method}" followed directly by the entity field with no separator;
        /// for "{orderId}" it is "{method}{orderId}".
        /// </summary>
        private readonly string templateForTimeLoggerWithEntityField;
        private readonly string entityFieldTemplate;
        /// <summary>
        /// Last id pushed as a field; SetEntityId compares against it so that an unchanged id does
        /// not push the field again.
        /// </summary>
        private TEntityId currentEntityId;

        /// <summary>
        /// The base receives entityFieldTemplate + " {message}" as MessageTemplate, e.g. "{orderId}
        /// {message}", so each message overload below supplies the entity id first and the text
        /// second.
        /// </summary>
        public EntityIdBasedLogger(ILog log, string entityFieldTemplate, TEntityId entityId, string area)
            : base(log, area, entityFieldTemplate + " {message}")
        {
            templateForTimeLoggerWithEntityField = TemplateForTimeLogger + entityFieldTemplate;
            this.entityFieldTemplate = entityFieldTemplate;

            currentEntityId = entityId;
            // A null id is still stored as current, but no field is pushed; for a non-nullable
            // value type TEntityId this test always passes.
            if (entityId != null)
                AddField(entityFieldTemplate, entityId.ToString());
        }

        /// <summary>
        /// Задает сущность,  по которой идентифицируем лог. Если entityId не задан или равен предыдущему, то ничего не делаем
        /// </summary>
        public void SetEntityId(TEntityId entityId)
        {
            // A null id or one equal to the stored id returns early, leaving the current field as
            // it is.
            if (entityId == null || entityId.Equals(currentEntityId))
                return;

            currentEntityId = entityId;
            // AddField strips the braces from the template, so "{orderId}" becomes the property
            // name "orderId".
            AddField(entityFieldTemplate, entityId.ToString());
        }

        public void Debug(TEntityId entityId, string message)
        {
            Log.Debug(MessageTemplate, entityId, message);
        }

        public void DebugTime(string method, TEntityId entityId, long executionTime, string message)
        {
            // Argument order follows the combined template: method, executionTime, then the entity
            // id and message that MessageTemplate expects.
            Log.Debug("{method} {executionTime} " + MessageTemplate, method, executionTime, entityId, message);
        }

        public void InfoTime(string method, TEntityId entityId, long executionTime, string message)
        {
            Log.Info("{method} {executionTime} " + MessageTemplate, method, executionTime, entityId, message);
        }

        public void Info(TEntityId entityId, string message)
        {
            Log.Info(MessageTemplate, entityId, message);
        }

        public void Warn(TEntityId entityId, string message)
        {
            Log.Warn(MessageTemplate, entityId, message);
        }

        public void Warn(TEntityId entityId, string message, Exception ex)
        {
            Log.Warn(ex, MessageTemplate, entityId, message);
        }

        public void Error(TEntityId entityId, string message)
        {
            Log.Error(MessageTemplate, entityId, message);
        }

        public void Error(Exception ex, TEntityId entityId, string message)
        {
            Log.Error(ex, MessageTemplate, entityId, message);
        }

        /// <summary>
        /// Добавляет в лог только сообщения, что логгировался данный метод.
        /// Использует встроенный счетчик DisposeCountBasedIntervalCollector
        /// с счетчиком из просуммированных счетчиков.
        /// </summary>
        /// <param name="label">то, что будет логгироваться</param>
        /// <param name="method">метод, вызвавший логгирование</param>
        public IDisposable LogExecutionTime(string label, TEntityId entityId, string method)
        {
            // entityId is passed after method, in the order its placeholder follows {method} in
            // templateForTimeLoggerWithEntityField.
            return Util.LogExecutionTime(Log, label, templateForTimeLoggerWithEntityField, method, entityId);
        }
    }
}
