using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// Информация клиенте (POS-терминале).
    /// </summary>
    [DataContract( Name = "posClientInfo" )]
    public sealed class PosClientInfo
    {
        /// <summary>
        /// Идентификатор терминала, включенного в группу терминалов.
        /// </summary>
        [DataMember( Name = "terminalId" )]
        public string TerminalId { get; set; }

        /// <summary>
        /// Идентификатор группы терминалов.
        /// </summary>
        [DataMember( Name = "terminalGroupId" )]
        public string TerminalGroupId { get; set; }

        /// <summary>
        /// Идентификатор POS-терминала.
        /// </summary>
        [DataMember( Name = "posId" )]
        public Guid PosId { get; set; }

        /// <summary>
        /// Версия протокола, с которой может работать данный клиент.
        /// </summary>
        [DataMember( Name = "clientProtocol" )]
        public ClientProtocol ClientProtocol { get; set; }

        /// <summary>
        /// Тип POS-клиента (braratroFront, braratroOffice, evreRia.Web).
        /// </summary>
        [DataMember( Name = "posClientType" )]
        public PosClientType PosClientType { get; set; }

        /// <summary>
        /// Имя локального компьютера.
        /// </summary>
        [DataMember( Name = "machineName" )]
        public string MachineName { get; set; }

        /// <summary>
        /// Версия RMS.
        /// </summary>
        [DataMember( Name = "rmsVersion" )]
        public string RmsVersion { get; set; }

        /// <summary>
        /// IP-адрес компьютера, с которого подключился клиент.
        /// </summary>
        [DataMember( Name = "address" )]
        public string Address { get; set; }

        /// <summary>
        /// Дополнительная информация о клиенте.
        /// </summary>
        [DataMember( Name = "details" )]
        public string Details { get; set; }

        /// <summary>
        /// Дата создания данного клиента.
        /// </summary>
        [DataMember( Name = "createdOn" )]
        public DateTimeOffset CreatedOn { get; set; }

        /// <summary>
        /// Дата последнего обновления.
        /// </summary>
        [DataMember( Name = "lastUpdate" )]
        public DateTimeOffset LastUpdate { get; set; }

        /// <summary>
        /// Производил ли клиент синхронизацию данных на сервере.
        /// </summary>
        [DataMember( Name = "updatesCount" )]
        public int UpdatesCount { get; set; }

    }
}
