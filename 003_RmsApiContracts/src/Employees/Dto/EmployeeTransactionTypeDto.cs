namespace RmsApi.Contracts.Employees.Dto
{
    /// <summary>
    /// Kind of an employee transaction. No caller names a member, so none is declared.
    /// </summary>
    public enum EmployeeTransactionTypeDto
    {
    }
}
