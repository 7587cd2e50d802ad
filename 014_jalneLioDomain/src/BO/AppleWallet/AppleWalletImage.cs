/*
 * Persisted image attached to an Apple Wallet program, holding the raw bytes, a file name and an
 * image type, all fixed at construction. Only the owning program can be reassigned afterwards.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.AppleWallet
{
    public class AppleWalletImage : BaseRevisionEntity, ICompanyExportEntity
    {
        protected AppleWalletImage()
        {
        }

        public AppleWalletImage(byte[] imageData, string fileName, AppleWalletImageType imageType, AppleWalletProgram appleWalletProgram)
        {
            ImageData = imageData;
            FileName = fileName;
            ImageType = imageType;
            AppleWalletProgram = appleWalletProgram;
        }

        public virtual byte[] ImageData { get; protected set; }

        public virtual string FileName { get; protected set; }

        public virtual AppleWalletImageType ImageType { get; protected set; }

        public virtual AppleWalletProgram AppleWalletProgram { get; set; }

        /// <summary>
        /// Reads through the navigation property, so it throws if AppleWalletProgram is null.
        /// </summary>
        public virtual Guid AppleWalletProgramId => AppleWalletProgram.Id;
    }
}
