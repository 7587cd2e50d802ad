namespace jalneLio.Service.Contracts.Data.RequestsValidation
{
    /// <summary>
    /// Outcome code of a request validation; Ok goes with IsSuccess.
    /// </summary>
    public enum RequestValidationStatusCode
    {
        Ok = 0,
        Error = 1
    }
}
