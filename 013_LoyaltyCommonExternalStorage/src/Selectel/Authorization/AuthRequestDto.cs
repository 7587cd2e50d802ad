/*
 * Builds the JSON body for a password authentication request that is scoped to a project. The
 * constructor fills a nested object graph, and ToJson serializes it with camelCase property names,
 * so the C# property names decide the JSON keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Loyalty.Common.ExternalStorage.Selectel.Authorization
{
	internal sealed class AuthRequestDto
	{
		/// <summary>
		/// Shared static settings: the camelCase resolver turns Auth, Identity and Methods into
		/// "auth", "identity" and "methods".
		/// </summary>
		private static readonly JsonSerializerSettings JsonSerializerOptions = new JsonSerializerSettings
		{
			ContractResolver = new CamelCasePropertyNamesContractResolver()
		};

		public AuthRequestDto(string userName, string password, string domainName, string projectName)
		{
			// The same domain name is used twice: once for the user's domain and once for the
			// domain of the scoped project.
			Auth = new AuthDto
			{
				Identity = new IdentityDto
				{
					Methods = new[] { "password" },
					Password = new PasswordDto
					{
						User = new UserDto
						{
							Name = userName,
							Domain = new DomainDto
							{
								Name = domainName
							},
							Password = password
						}
					}
				},
				Scope = new ScopeDto
				{
					Project = new ProjectDto
					{
						Name = projectName,
						Domain = new DomainDto
						{
							Name = domainName
						}
					}
				}
			};
		}

		public AuthDto Auth { get; set; }

		public string ToJson() => JsonConvert.SerializeObject(this, JsonSerializerOptions);

		public class AuthDto
		{
			public IdentityDto Identity { get; set; }

			public ScopeDto Scope { get; set; }
		}

		public class IdentityDto
		{
			public IReadOnlyCollection<string> Methods { get; set; }

			public PasswordDto Password { get; set; }
		}

		public class ScopeDto
		{
			public ProjectDto Project { get; set; }
		}

		public class ProjectDto
		{
			public string Name { get; set; }

			public DomainDto Domain { get; set; }
		}

		public class DomainDto
		{
			public string Name { get; set; }
		}

		public class UserDto
		{
			public string Name { get; set; }

			public DomainDto Domain { get; set; }

			public string Password { get; set; }
		}

		public class PasswordDto
		{
			public UserDto User { get; set; }
		}
	}
}
