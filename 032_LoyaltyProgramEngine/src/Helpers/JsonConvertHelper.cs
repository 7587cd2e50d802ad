/*
 * Deserializes JSON text with the current thread's UI culture first. If that attempt throws, it
 * deserializes again with Json.NET's default settings.
 */
using System;
using System.Threading;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Helpers
{
    public static class JsonConvertHelper
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(JsonConvertHelper), "LoyaltyEngine");

        public static T DeserializeWithCurrentUiCulture<T>(this string obj)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(obj, new JsonSerializerSettings { Culture = Thread.CurrentThread.CurrentUICulture });
            }
            catch (Exception)
            {
                // Only the first 100 characters of the input are logged. The retry below has no
                // catch, so its exception reaches the caller.
                Log.Info($"Deserialize with cultureInfo = {Thread.CurrentThread.CurrentUICulture} failed for object = {obj.TrimWithEllipsis(100)}");
                return JsonConvert.DeserializeObject<T>(obj);
            }
        }
    }
}
