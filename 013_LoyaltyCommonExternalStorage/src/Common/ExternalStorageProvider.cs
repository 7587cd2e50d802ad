/*
 * Wraps one or more cloud storage backends, chosen by enum name, behind one facade that saves and
 * deletes files and images and hands out POS upload details. The static Create overloads parse the
 * type names and call the private constructor, which builds at most one provider instance per type
 * and keeps them in a shared dictionary. Save and delete calls go through Execute or ExecuteAsync:
 * the main provider is tried first, then the reserve provider if one is configured. If both fail,
 * the main provider's exception is thrown. POS uploads skip this fallback and pick a provider by
 * flag and priority order instead.
 */
namespace Loyalty.Common.ExternalStorage.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    using jalneLio.Common;
    using jalneLio.Common.Enums.ExternalStorage;
    using jalneLio.Common.Logging;

    using Loyalty.Common.ExternalStorage.AmazonS3;
    using Loyalty.Common.ExternalStorage.Pos;
    using Loyalty.Common.ExternalStorage.Selectel;

    /// <summary>
    /// Disposing this object disposes every distinct provider it created, so callers should not
    /// dispose providers obtained elsewhere through it.
    /// </summary>
    public class ExternalStorageProvider : IExternalStorageProvider, IDisposable, IImageExternalStorageProvider
    {
        private readonly ILog log;
        /// <summary>
        /// Comma-joined names of the POS provider types, kept only for the "not found" error
        /// message.
        /// </summary>
        private readonly string allowedPosProviderTypes;
        /// <summary>
        /// Stays null when the instance is built without a POS list; GetPosUploadInfo then refuses
        /// to work.
        /// </summary>
        private readonly ExternalStorageProviderTypes[] posProviderTypesInOrderOfPriority;
        /// <summary>
        /// Holds one instance per distinct type, so main, reserve and POS roles of the same type
        /// share an object.
        /// </summary>
        private readonly IReadOnlyDictionary<ExternalStorageProviderTypes, IStorageProvider> providers;

        private ExternalStorageProvider(
            ExternalStorageProviderTypes mainProviderType,
            ExternalStorageProviderTypes? reserveProviderType,
            ExternalStorageProviderTypes[] posStorageProviderTypesInOrderOfPriority,
            SelectelSettings selectelSettings,
            AmazonS3Settings amazonS3Settings)
        {
            this.log = DaldeZaLogManager.GetLogger(this.GetType());
            this.log.Info($"{nameof(mainProviderType)}='{mainProviderType}', {nameof(reserveProviderType)}='{reserveProviderType}'");

            var dictionary = new Dictionary<ExternalStorageProviderTypes, IStorageProvider>();

            try
            {
                // POS providers are created first, so the main and reserve lookups below can reuse
                // those instances rather than build duplicates.
                if (posStorageProviderTypesInOrderOfPriority != null)
                {
                    this.posProviderTypesInOrderOfPriority = posStorageProviderTypesInOrderOfPriority;
                    this.allowedPosProviderTypes = string.Join(", "
                        , this.posProviderTypesInOrderOfPriority.Select(t => t.ToString()));
                    this.log.Info($"{nameof(this.allowedPosProviderTypes)}='{this.allowedPosProviderTypes}'");

                    foreach (var providerType in this.posProviderTypesInOrderOfPriority)
                    {
                        // The indexer, not Add, is used here, so a type repeated in the priority
                        // list does not throw.
                        dictionary[providerType] = CreatePorvider(providerType);
                    }
                }

                // If the main type is also a POS type, the existing instance is reused; otherwise
                // a new one is created and registered.
                if (!dictionary.TryGetValue(mainProviderType, out var mainProvider))
                {
                    mainProvider = CreatePorvider(mainProviderType);
                    dictionary.Add(mainProviderType, mainProvider);
                }

                this.MainProvider = mainProvider;
                this.log.Info("Main provider created.");

                // When the reserve type equals the main type, the reserve resolves to the very
                // same instance, so a fallback retries the same provider object.
                if (reserveProviderType != null)
                {
                    if (!dictionary.TryGetValue(reserveProviderType.Value, out var reserveProvider))
                    {
                        reserveProvider = CreatePorvider(reserveProviderType.Value);
                        dictionary.Add(reserveProviderType.Value, reserveProvider);
                    }

                    this.ReserveProvider = reserveProvider;
                    this.log.Info("Reserve provider created.");
                }

                this.providers = dictionary;

                // Local function
                IStorageProvider CreatePorvider(ExternalStorageProviderTypes type)
                {
                    switch (type)
                    {
                        case ExternalStorageProviderTypes.Selectel:
                            // Selectel settings are checked only when a Selectel provider is
                            // actually needed, so they may be null in a setup that only uses
                            // AmazonS3.
                            return SelectelProvider.Create(
                                selectelSettings
                                    ?? throw new ArgumentNullException(nameof(selectelSettings), "Selectel settings are missing"));
                        case ExternalStorageProviderTypes.AmazonS3:
                            return new AmazonS3Provider(amazonS3Settings);
                        default:
                            // Any enum value without a case here fails construction, even if it
                            // parsed successfully.
                            throw new NotImplementedException($"Unknown {nameof(ExternalStorageProviderTypes)} value '{type}'.");
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and rethrown with `throw;`, which keeps the original stack
                // trace.
                this.log.Error("Error occured", e);
                throw;
            }
        }

        /// <summary>
        /// Requires a non-blank POS type list; a blank one makes ParsePosStorageProviderTypes throw
        /// ArgumentException before any provider is built.
        /// </summary>
        public static ExternalStorageProvider Create(string mainProviderType, string reserveProviderType, string posStorageProviderTypesInOrderOfPriority, SelectelSettings selectelSettings, AmazonS3Settings amazonS3Settings)
        {
            var parsedPosStorageProviderTypes = ParsePosStorageProviderTypes(posStorageProviderTypesInOrderOfPriority);

            return CreateInternal(
                mainProviderType, 
                reserveProviderType,
                parsedPosStorageProviderTypes, 
                selectelSettings, 
                amazonS3Settings);
        }

        /// <summary>
        /// Builds an instance without POS support; the null list leaves
        /// posProviderTypesInOrderOfPriority null.
        /// </summary>
        public static ExternalStorageProvider Create(string mainProviderType, string reserveProviderType, SelectelSettings selectelSettings, AmazonS3Settings amazonS3Settings)
        {
            return CreateInternal(
                mainProviderType,
                reserveProviderType,
                null, 
                selectelSettings, 
                amazonS3Settings);
        }

        private IStorageProvider MainProvider { get; }

        /// <summary>
        /// Null when no reserve type was given; the Execute methods then rethrow the main failure
        /// without trying anything else.
        /// </summary>
        private IStorageProvider ReserveProvider { get; }

        public PosRequestInfo GetPosUploadInfo(ContainerType containerType, ExternalStorageProviderTypes posStorageProviderTypes, Guid uploadId)
        {
            // Only the PosLogs and PosDb containers are accepted here.
            ValidatePosContainerType(containerType);

            var posStorageProvider = this.GetPosStorageProvider(posStorageProviderTypes);
            // The path has the form "{uploadId}/yyyy-MM-ddTHH-mm-ss". The sortable "s" format's
            // colons are replaced with dashes, so the timestamp holds no colon. These calls have
            // no fallback: the selected provider's failure goes straight to the caller.
            var path = $@"{uploadId}/{SystemTime.Now.ToString("s").Replace(":", "-")}";

            return posStorageProvider.GetPosUploadInfo(containerType, path);
        }

        public string SaveFile(byte[] data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            ValidateFileName(fileName);

            // A byte array can be resent as is, so no state has to be reset between the main and
            // reserve attempts.
            return this.Execute(p => p.SaveFile(data, FixFileName(fileName), mimeType, containerType, deleteAfter));
        }

        public string SaveFile(Stream data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            ValidateFileName(fileName);

            // Records where a seekable stream starts so that each attempt can rewind to it. A
            // non-seekable stream gives null, and it can only be read once.
            var startPosition = data != null && data.CanSeek ? data.Position : (long?)null;
            var attempted = false;

            return this.Execute(p =>
            {
                if (startPosition != null)
                {
                    // Rewinding is needed because the main attempt may have consumed part of the
                    // stream before failing.
                    data.Position = startPosition.Value;
                }
                else if (attempted && data != null)
                {
                    // This throws inside the reserve attempt, where TryExecuteByReserveProvider
                    // logs it. The caller then receives the main provider's exception, not this
                    // one.
                    throw new InvalidOperationException("Stream cannot be read again.");
                }

                attempted = true;
                // A null stream passes both checks above and is handed to each provider unchanged.
                return p.SaveFile(data, FixFileName(fileName), mimeType, containerType, deleteAfter);
            });
        }

        public Task<string> SaveFileAsync(byte[] data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            // SaveFileAsync is not async, so a bad name throws synchronously to the caller instead
            // of returning a faulted task.
            ValidateFileName(fileName);

            return this.ExecuteAsync(p => p.SaveFileAsync(data, FixFileName(fileName), mimeType, containerType, deleteAfter));
        }

        public string SaveFile(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            // The file must exist when this runs. The path is not passed through FixFileName,
            // because it is a local path rather than a storage name.
            ValidateFilePath(filePath);

            return this.Execute(p => p.SaveFile(filePath, mimeType, containerType, deleteAfter));
        }

        public Task<string> SaveFileAsync(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            ValidateFilePath(filePath);

            return this.ExecuteAsync(p => p.SaveFileAsync(filePath, mimeType, containerType, deleteAfter));
        }

        public void DeleteFile(string absoluteUrl, ContainerType containerType)
        {
            ValidateUrl(absoluteUrl);

            this.Execute(p =>
            {
                p.DeleteFile(absoluteUrl, containerType);
                // Execute needs a result type, so the void delete returns a dummy empty string
                // that is discarded.
                return string.Empty;
            });
        }

        public Task DeleteFileAsync(string absoluteUrl, ContainerType containerType)
        {
            ValidateUrl(absoluteUrl);

            return this.ExecuteAsync(p => p.DeleteFileAsync(absoluteUrl, containerType));
        }

        /// <inheritdoc />
        public string SaveImage(byte[] imageData, string fileName, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            ValidateImagesContainerType(containerType);

            // The file name's extension is replaced with one detected from the image bytes, so a
            // caller-supplied extension is ignored.
            var (filePath, mimeType) = GetImageDetails(imageData, fileName);

            // This goes through the byte-array SaveFile, so the name validation and main/reserve
            // fallback apply to images too.
            return this.SaveFile(imageData, filePath, mimeType, containerType, deleteAfter);
        }

        /// <inheritdoc />
        public Task<string> SaveImageAsync(byte[] imageData, string fileName, ContainerType containerType, TimeSpan? deleteAfter = null)
        {
            ValidateImagesContainerType(containerType);

            var (filePath, mimeType) = GetImageDetails(imageData, fileName);

            return this.SaveFileAsync(imageData, filePath, mimeType, containerType, deleteAfter);
        }

        /// <inheritdoc />
        public void DeleteImage(string absoluteUrl, ContainerType containerType)
        {
            ValidateUrl(absoluteUrl);
            // Validation errors escape unwrapped as ArgumentException; only failures during the
            // delete itself become IOException.
            ValidateImagesContainerType(containerType);

            try
            {
                this.DeleteFile(absoluteUrl, containerType);
            }
            catch (Exception e)
            {
                // The message of the inner exception is copied into the IOException text, and the
                // original is kept as InnerException.
                throw new IOException($"Can't remove image by url '{absoluteUrl}'. {e.Message}", e);
            }
        }

        /// <inheritdoc />
        public async Task DeleteImageAsync(string absoluteUrl, ContainerType containerType)
        {
            // Because this method is async, a validation failure here surfaces through the
            // returned task rather than being thrown synchronously.
            ValidateUrl(absoluteUrl);
            ValidateImagesContainerType(containerType);

            try
            {
                await this.DeleteFileAsync(absoluteUrl, containerType);
            }
            catch (Exception e)
            {
                throw new IOException($"Can't remove image by url '{absoluteUrl}'. {e.Message}", e);
            }
        }

        public void Dispose()
        {
            // Each dictionary value is a distinct instance, so a provider shared by several roles
            // is disposed only once.
            foreach (var provider in this.providers.Values)
            {
                if (provider is IDisposable disposableProvider)
                {
                    disposableProvider.Dispose();
                }
            }
        }

        private IStorageProvider GetPosStorageProvider(ExternalStorageProviderTypes posStorageProviderTypes)
        {
            if (this.posProviderTypesInOrderOfPriority == null)
            {
                throw new InvalidOperationException("Working with POS is not supported.");
            }

            // The first type in priority order whose flag is set in the request wins. For example,
            // with priorities [Selectel, AmazonS3] and a request carrying both flags, Selectel is
            // used.
            foreach (var providerType in this.posProviderTypesInOrderOfPriority)
            {
                if (posStorageProviderTypes.HasFlag(providerType))
                {
                    // Every type in the priority list was added to the dictionary by the
                    // constructor, so this lookup finds it.
                    return this.providers[providerType];
                }
            }

            throw new InvalidOperationException($"Pos storage provider not found. Allowed storage providers: '{this.allowedPosProviderTypes}', pos storage providers: '{posStorageProviderTypes}'.");
        }

        private bool TryExecuteByMainProvider<TResult>(Func<IStorageProvider, TResult> operation, out TResult result, out Exception exception)
        {
            result = default;
            exception = null;

            try
            {
                // Both synchronous and thrown errors from the operation are captured here, so the
                // caller can decide whether to fall back.
                result = operation(this.MainProvider);

                return true;
            }
            catch (Exception e)
            {
                this.log.Error($"Failed to execute operation using main provider '{this.MainProvider.GetType()}'.", e);

                // The exception is kept so Execute can rethrow it if the reserve also fails or is
                // absent.
                exception = e;
            }

            return false;
        }

        private bool TryExecuteByReserveProvider<TResult>(Func<IStorageProvider, TResult> operation, out TResult result)
        {
            result = default;

            // Returning false with no log means "no reserve configured", which Execute treats the
            // same as a reserve failure.
            if (this.ReserveProvider == null)
            {
                return false;
            }

            try
            {
                this.log.Warn($"Try perform operation by reserve provider '{this.ReserveProvider.GetType()}'.");

                result = operation(this.ReserveProvider);

                this.log.Info("Operation was performed by reserve provider.");

                return true;
            }
            catch (Exception e)
            {
                // A reserve failure is only logged; its exception is not returned.
                this.log.Error($"Failed to execute operation using reserve provider '{this.ReserveProvider.GetType()}'.", e);
            }

            return false;
        }

        /// <summary>
        /// CallerMemberName fills callerName with the public method's name, such as "SaveFile", for
        /// the debug log.
        /// </summary>
        private TResult Execute<TResult>(Func<IStorageProvider, TResult> providerOperation, [CallerMemberName] string callerName = "")
        {
            if (!string.IsNullOrEmpty(callerName))
            {
                this.log.Debug($"Trying to perform operation '{callerName}'");
            }

            if (this.TryExecuteByMainProvider(providerOperation, out var returnResult, out var mainException))
            {
                return returnResult;
            }

            if (this.TryExecuteByReserveProvider(providerOperation, out returnResult))
            {
                return returnResult;
            }

            // The main provider's exception is rethrown, not the reserve's, so callers see the
            // primary failure.
            throw mainException;
        }

        private async Task<TResult> ExecuteAsync<TResult>(Func<IStorageProvider, Task<TResult>> providerOperation, [CallerMemberName] string callerName = "")
        {
            if (!string.IsNullOrEmpty(callerName))
            {
                this.log.Debug($"Trying to perform operation '{callerName}'");
            }

            Exception mainException;

            try
            {
                // Calling providerOperation inside the try also catches exceptions thrown before
                // the operation's task is returned, not only faults of the awaited task.
                return await providerOperation(this.MainProvider);
            }
            catch (Exception e)
            {
                this.log.Error($"Failed to execute operation using main provider '{this.MainProvider.GetType()}'.", e);
                mainException = e;
            }

            if (this.ReserveProvider != null)
            {
                try
                {
                    this.log.Warn($"Try perform operation by reserve provider '{this.ReserveProvider.GetType()}'.");

                    var result = await providerOperation(this.ReserveProvider);

                    this.log.Info("Operation was performed by reserve provider.");

                    return result;
                }
                catch (Exception e)
                {
                    this.log.Error($"Failed to execute operation using reserve provider '{this.ReserveProvider.GetType()}'.", e);
                }
            }

            // Rethrowing a stored exception object this way starts a new stack trace from this
            // line.
            throw mainException;
        }

        private async Task ExecuteAsync(Func<IStorageProvider, Task> providerOperation, [CallerMemberName] string callerName = "")
        {
            // The void operation is wrapped into a Task<bool> so it can reuse the generic fallback
            // logic. callerName is passed explicitly so the log shows the public caller, not this
            // overload.
            await this.ExecuteAsync(
                async provider =>
                {
                    await providerOperation(provider);
                    return true;
                }, callerName);
        }

        private static (string fileName, string contentType) GetImageDetails(IReadOnlyCollection<byte> imageData, string fileName)
        {
            try
            {
                // The extension comes from the image content. An empty result falls back to "png".
                var extension = FileUtil.GetImageExtension(imageData);

                extension = string.IsNullOrEmpty(extension) ? "png" : extension;

                // Path.ChangeExtension adds the dot itself: for example, "items/cat.jpg" with
                // "png" gives "items/cat.png". A null fileName yields null, which SaveFile's name
                // check then rejects.
                var filePath = Path.ChangeExtension(fileName, extension);
                var mimeType = FileUtil.GetImageContentTypeByExtension(extension);

                return (filePath, mimeType);
            }
            catch (Exception e)
            {
                // Any failure while detecting the format or content type becomes an IOException
                // carrying the original message.
                throw new IOException($"Can't prepare image file settings: {e.Message}", e);
            }
        }

        private static void ValidatePosContainerType(ContainerType containerType)
        {
            if (containerType != ContainerType.PosLogs
                && containerType != ContainerType.PosDb)
            {
                throw new ArgumentException($"Pos container type has invalid value '{containerType}'.", nameof(containerType));
            }
        }

        private static void ValidateImagesContainerType(ContainerType containerType)
        {
            if (containerType != ContainerType.Nomenclature
                && containerType != ContainerType.Images)
            {
                throw new ArgumentException($"Image container type has invalid value '{containerType}'.", nameof(containerType));
            }
        }

        private static void ValidateUrl(string absoluteUrl)
        {
            if (string.IsNullOrWhiteSpace(absoluteUrl))
            {
                throw new ArgumentException("Image url is not set.", nameof(absoluteUrl));
            }
        }

        private static void ValidateFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("File path is not set.", nameof(filePath));
            }

            // Only existence is checked, not readability; a file removed after this check fails
            // later inside the provider.
            var paymentPluginFile = new FileInfo(filePath);

            if (!paymentPluginFile.Exists)
            {
                throw new FileNotFoundException($"File {filePath} not found.", filePath);
            }
        }

        private static void ValidateFileName(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("File name is not set.", nameof(fileName));
            }
        }

        private static string FixFileName(string fileName)
        {
            // Backslashes become forward slashes, so "docs\a.txt" is stored as "docs/a.txt". This
            // is applied to name-based saves only.
            return fileName.Replace('\\', '/');
        }

        private static ExternalStorageProviderTypes[] ParsePosStorageProviderTypes(string posStorageProviderTypesInOrderOfPriority)
        {
            if (string.IsNullOrWhiteSpace(posStorageProviderTypesInOrderOfPriority))
            {
                throw new ArgumentException("POS storage provider types not specified", nameof(posStorageProviderTypesInOrderOfPriority));
            }

            var providerTypesList = new List<ExternalStorageProviderTypes>();

            // Each piece is parsed in sequence, and list order becomes the priority order used by
            // GetPosStorageProvider.
            var providerTypes = posStorageProviderTypesInOrderOfPriority.SplitSafe();

            foreach (var s in providerTypes)
            {
                var result = TryParseProviderType(s, out var providerType);

                if (!result)
                {
                    // One unparseable piece rejects the whole list, naming the offending text.
                    throw new ArgumentException($"Unable to parse external storage provider type from string '{s}'.", nameof(posStorageProviderTypesInOrderOfPriority));
                }

                providerTypesList.Add(providerType);
            }

            return providerTypesList.ToArray();
        }

        private static bool TryParseProviderType(string value, out ExternalStorageProviderTypes providerType)
        {
            // Parsing ignores case, so "selectel" and "SELECTEL" both match the enum name.
            return Enum.TryParse(value, true, out providerType);
        }

        private static ExternalStorageProvider CreateInternal(
            string mainProviderType, 
            string reserveProviderType,
            ExternalStorageProviderTypes[] posStorageProviderTypes,
            SelectelSettings selectelSettings,
            AmazonS3Settings amazonS3Settings)
        {
            // A null or unknown main type name fails here, before any provider is constructed.
            var parseMainProviderTypeResult = TryParseProviderType(mainProviderType, out var parsedMainProviderType);

            if (!parseMainProviderTypeResult)
            {
                throw new ArgumentException($"Unable to parse main external storage provider type from string '{mainProviderType}'", nameof(mainProviderType));
            }

            // A blank reserve name means no reserve provider, so the constructor receives null.
            if (string.IsNullOrWhiteSpace(reserveProviderType))
            {
                return new ExternalStorageProvider(
                    parsedMainProviderType,
                    null,
                    posStorageProviderTypes,
                    selectelSettings,
                    amazonS3Settings);
            }

            var parseReserveProviderTypeResult = TryParseProviderType(reserveProviderType, out var parsedReserveProviderType);

            if (!parseReserveProviderTypeResult)
            {
                // A non-blank reserve name must parse; it is never silently ignored.
                throw new ArgumentException($"Unable to parse reserve external storage provider type from string '{reserveProviderType}'", nameof(reserveProviderType));
            }

            return new ExternalStorageProvider(
                parsedMainProviderType,
                parsedReserveProviderType,
                posStorageProviderTypes,
                selectelSettings,
                amazonS3Settings);
        }
    }
}
