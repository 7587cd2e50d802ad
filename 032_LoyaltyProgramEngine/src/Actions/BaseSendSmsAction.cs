using LoyaltyProgramEngine.EngineBase;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Действие отправки смс.
    /// Отправить сообщение гостю.
    /// </summary>
    public abstract class BaseSendSmsAction : BaseAction<SendSmsActionSettings>
    {
        /// <seealso cref="BaseAction{TSettings}"/>
        protected BaseSendSmsAction()
        {
        }
    }
}
