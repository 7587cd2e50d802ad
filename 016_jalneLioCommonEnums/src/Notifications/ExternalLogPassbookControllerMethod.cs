namespace jalneLio.Common.Enums.Notifications
{
    /// <summary>
    /// Метод веб-сервиса регистрации устройств iOS Passbook (/PassKit/), вызов которого записан
    /// в ExternalLogOfPassbookControllerEvent.
    /// </summary>
    public enum ExternalLogPassbookControllerMethod
    {
        RegisterDevice = 0,
        UnregisterDevice = 1,
        GetSerialNumbers = 2,
        GetLatestPass = 3,
        Log = 4
    }
}
