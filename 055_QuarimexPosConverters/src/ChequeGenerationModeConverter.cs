namespace Quarimex.Pos.Converters
{
	using Server.Contracts.Data;
	using jalneLio.Common.Exceptions;

    /// <summary>
    /// Converter for <see cref="ChequeGenerationMode"/>.
    /// </summary>
    public static class ChequeGenerationModeConverter
    {
        /// <summary>
        /// Converts the specified model to <see cref="ChequeGenerationMode"/>.
        /// </summary>
        /// <param name="chequeGenerationMode">The cheque generation mode.</param>
        /// <returns>Returns the specified mode converted to ChequeGenerationMode.</returns>
        public static ChequeGenerationMode ToApiDto(this Pos.Contracts.Data.ChequeGenerationMode chequeGenerationMode)
        {
            // Each POS mode maps to the server mode of the same name.
            switch (chequeGenerationMode)
            {
                case Pos.Contracts.Data.ChequeGenerationMode.None: return ChequeGenerationMode.None;
                case Pos.Contracts.Data.ChequeGenerationMode.OnGuestRequest: return ChequeGenerationMode.OnGuestRequest;
                case Pos.Contracts.Data.ChequeGenerationMode.OnTableClosing: return ChequeGenerationMode.OnTableClosing;
                case Pos.Contracts.Data.ChequeGenerationMode.Automatic: return ChequeGenerationMode.Automatic;
                // Any value outside the four known modes throws BusinessProcessException rather
                // than falling back to None, so a new mode must be added here before it can be
                // sent.
                default: throw new BusinessProcessException(string.Format("ChequeGenerationMode = {0} does not support.", chequeGenerationMode));
            }
        }
    }
}
