/*
 * Hook that is handed an ADO.NET IDbCommand so it can adjust that command.
 */
using System.Data;

namespace jalneLio.Common.Hibernate.SessionFactory
{
    public interface IAdjustCommandListener
    {
        void OnAdjustCommand(IDbCommand command);
    }
}
