/*
 * Result carrying the URL of a saved file and, optionally, a thumbnail URL; private setters limit
 * assignment to the constructors and serializers.
 */
using System.Runtime.Serialization;
using System.Security;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Images
{
  [DataContract]
  [ProtoContract]
  public class SaveFileResult
  {
    private SaveFileResult()
    {
    }

    public SaveFileResult(string originalUrl, string thumbnailUrl)
    {
      OriginalUrl = originalUrl;
      ThumbnailUrl = thumbnailUrl;
    }
    
    /// <summary>
    /// Leaves ThumbnailUrl null, so readers must allow for a missing thumbnail.
    /// </summary>
    public SaveFileResult(string originalUrl)
    {
      OriginalUrl = originalUrl;
    }

    [DataMember]
    [ProtoMember(1)]
    public string OriginalUrl { get; private set; }
    
    [DataMember]
    [ProtoMember(2)]
    public string ThumbnailUrl { get; private set; }
  }
}
