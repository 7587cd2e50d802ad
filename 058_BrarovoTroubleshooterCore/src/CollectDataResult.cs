using System;
using System.IO;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core
{
    /// <summary>
    /// Pairs the archive name with the stream holding it; both are required.
    /// </summary>
    public sealed class CollectDataResult
    {
        /// <summary> Имя создаваемого архива с логами </summary>
        public string OutputFileName { get; private set; }

        /// <summary> Поток, в котором содержится архив с логами. Вызывающая сторона по окончании работы с потоком сама обязана его освободить. </summary>
        public Stream OutputFileStream { get; private set; }

        public CollectDataResult([NotNull] string outputFileName, [NotNull] Stream outputFileStream)
        {
            // Checked before assignment so a half-built result never escapes.
            if (outputFileName == null) throw new ArgumentNullException("outputFileName");
            if (outputFileStream == null) throw new ArgumentNullException("outputFileStream");

            OutputFileName = outputFileName;
            OutputFileStream = outputFileStream;
        }
    }
}
