namespace RmsApi.Contracts.Survey
{
    /// <summary>
    /// Kind of a survey item. No caller names a member, so none is declared.
    /// </summary>
    public enum SurveyTypeInfo
    {
    }
}
