/*
 * Validates and imports loyalty programs and their marketing campaigns from a save request. Save
 * checks the request first: it must have programs, no duplicate program or campaign ids, and no
 * overlapping service periods. It then imports each program and its campaigns through
 * ImportProcessor in one RunTransacted call, validating external combo actions just before each
 * campaign. The highest campaign revision before and after the import decides whether the
 * read-only campaign cache is reset. Any exception is logged, caching repositories are reset, and
 * the error is returned in the response instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions;
using Newtonsoft.Json;
using Brarovo.Framework.Common;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters.ExternalProgram;
using Quarimex.Pos.Domain;
using static Quarimex.Pos.Domain.Repositories;
using midaRex.Pos.Synchronization.Processor;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using static jalneLio.Common.Util;

namespace midaRex.Pos.Synchronization.Services
{
	public class ProgramsService : IProgramsService
	{
		private readonly ISessionManager sessionManager;
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ProgramsService));

	    /// <summary>
	    /// Compared with each action's TypeName to pick out external combo actions for settings
	    /// validation.
	    /// </summary>
	    public static string ExternalComboTypeName
	    {
	        get { return typeof(ExternalComboAction).FullName; }
	    }

        public ProgramsService(ISessionManager sessionManager)
	    {
	        this.sessionManager = sessionManager;
	    }

	    public SaveProgramsResponse Save(SaveProgramsRequest request)
		{

			long mcRevisionBefore;
			long mcRevisionAfter;

			using (Util.LogExecutionTime(Log, "Save programs"))
			{
				try
				{
					if (request == null)
					{
						throw new InvalidOperationException("Request can't be deserialized");
					}
					Log.Debug("Request with programs contains: " + request.ToJson());

					if (request.Programs.IsNullOrEmpty())
					{
						throw new InvalidOperationException("request.programs can't be null or empty");
					}

					// Program ids are checked for duplicates across the whole request. Campaign
					// ids below are checked across all programs together, not per program.
					var duplicatedProgramIds = request.Programs.Select(p => p.Id).GetDuplicates().ToArray();
					if (duplicatedProgramIds.Any())
					{
						throw new InvalidOperationException("program ids " + String.Join(",", duplicatedProgramIds) + " are duplicated");
					}

					var duplicatedMcIds = request.Programs.SelectMany(p => p.MarketingCampaigns).Select(mc => mc.Id).GetDuplicates().ToArray();
					if (duplicatedMcIds.Any())
					{
						throw new InvalidOperationException("mc ids " + String.Join(",", duplicatedMcIds) + " are duplicated");
					}

					ValidateDatePeriods(request.Programs);

					// Both start at -1, so if the transaction returns before reading revisions
					// they stay equal and the cache is not reset.
					mcRevisionBefore = -1;
					mcRevisionAfter = -1;

					sessionManager.RunTransacted(session =>
					{
						if (request.Programs == null || !request.Programs.Any()) return;

							// Read inside the same transaction, before any import, so the
							// comparison below sees only this import's effect on the revision.
							mcRevisionBefore = ReadonlyMarketingCampaign.GetMaxRevision(session);

                            foreach (var program in request.Programs)
						{
							if (program.MarketingCampaigns == null)
							{
								throw new InvalidOperationException(string.Format("marketingCampaigns can't be null for program {0}", program.Id));
							}

						    ImportProcessor.ProcessProgram(session, program.ToSyncDto(), true, program.Revision);

                            foreach (var mc in program.MarketingCampaigns)
                            {
                                // A combo that fails validation throws inside the transaction.
                                // This stops the remaining programs and campaigns and ends in the
                                // catch below.
                                ValidateExternalCombos(mc.Bindings.SelectMany(b => b.Actions));
                                ImportProcessor.ProcessMarketingCampaign(session, mc.ToSyncDto(program));
						    }
						}

					    mcRevisionAfter = ReadonlyMarketingCampaign.GetMaxRevision(session);
					});

					// The cache is reset only when the highest revision rose. For example, 10
					// before and 12 after triggers a reset, while 10 and 10 does not.
					if (mcRevisionBefore < mcRevisionAfter)
					{
						ReadonlyMarketingCampaign.ResetCache();
					}

					return new SaveProgramsResponse();
				}
				catch (Exception ex)
				{
					Log.Error("SaveExternalPrograms error : " + ex.Message, ex);
					Repositories.ResetCachingRepositories();
					// ErrorText joins the outer and inner messages. When there is no inner
					// exception it ends with a trailing space.
					return new SaveProgramsResponse
					{
						ErrorText = ex.Message + " " + ex.InnerException?.Message,
						IsSuccess = false
					};
				}
			}
		}

		private void ValidateExternalCombos(IEnumerable<MarketingCampaignAction> actions)
		{
			foreach (var action in actions)
			{
				// The comparison is ordinal-style and case-sensitive, so the type name must match
				// the full name exactly.
				if (action.TypeName.Equals(ExternalComboTypeName, StringComparison.InvariantCulture))
				{
                    var externalComboAction = new ExternalComboAction {Id = action.Id};
				    try
				    {
				        externalComboAction.FromString(action.Settings);
				        var validationResult = externalComboAction.ValidateSettings();
				        // An empty or whitespace validation result means the settings are valid.
				        // Any other text becomes the error message.
				        if (!validationResult.IsNullOrWhiteSpace())
				        {
				            throw new InvalidOperationException(
				                $"Combo {action.Id} validation failed with message : {validationResult}");
				        }
				    }
				    catch (JsonReaderException e)
				    {
				        // Malformed settings JSON is rethrown as InvalidOperationException, which
				        // Save turns into an error response.
				        throw new InvalidOperationException($"Invalid JSON settings for action {action.Id}", e);
				    }
				}
			}
		}

	    /// <summary>
	    /// Each program's period is checked against all earlier ones in request order. The first
	    /// overlap throws, naming the later program. An end date before the start date throws
	    /// earlier, from the TimePeriod constructor.
	    /// </summary>
	    private void ValidateDatePeriods(Program[] requestPrograms)
	    {
	        var periods = new List<TimePeriod>();
	        foreach (var p in requestPrograms)
	        {
	            var programPeriod = new TimePeriod(p.ServiceFromDate, p.ServiceToDate);
	            var intersectingPeriod = periods.FirstOrDefault(period => period.Intersects(programPeriod));
	            if (intersectingPeriod != null)
	            {
	                throw new InvalidOperationException(
	                    string.Format(
	                        "Program '{0}' service periods can't overlap: {1} and {2}",
	                        p.Name, programPeriod, intersectingPeriod));
	            }
	            periods.Add(programPeriod);
	        }
	    }

	    private class TimePeriod
	    {
	        public DateTime From { get; }
	        public DateTime? To { get; }

            public TimePeriod(DateTime from, DateTime? to)
	        {
	            // Equal start and end dates are accepted and give an empty period.
	            if (to != null && to < from)
	            {
	                throw new InvalidOperationException("Program end date can't be earlier than begin date.");
	            }
	            From = from;
	            To = to;
	        }

	        public bool Intersects(TimePeriod period)
	        {

	            // Periods are half-open, so periods that only touch do not intersect. For example,
	            // day 1 to day 5 and day 5 with no end: 5 < 5 is false, so there is no overlap. A
	            // null To counts as open-ended through DateTime.MaxValue.
	            return period.From < (To ?? DateTime.MaxValue) && From < (period.To ?? DateTime.MaxValue);
	        }

	        public override string ToString()
	        {
	            // An open-ended period prints DateTime.MaxValue's date as its end.
	            return From.ToShortDateString() + "-" + (To ?? DateTime.MaxValue).ToShortDateString();
	        }
	    }
	}
}
