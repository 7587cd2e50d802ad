/*
 * Queue entry that holds the image bytes and file name for one ImageInfo, with a counter of
 * attempts.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Nomenclature
{
	public class UploadImageQueue: BaseEntity
	{
		protected UploadImageQueue()
		{
			/* ctor for NH */
		}

		// Ctor for others
		public UploadImageQueue(ImageInfo imageInfo, string fileName, byte[] imageData)
		{
			// The entry takes the image's Id, so both records carry the same identity.
			// CreationDate comes from SystemTime.Now and CountAttempts starts at 0.
			Id = imageInfo.Id;
			ImageInfo = imageInfo;
			FileName = fileName;
			ImageData = imageData;
			CreationDate = SystemTime.Now;
			CountAttempts = 0;
		}

		public virtual byte[] ImageData { get; set; }
		public virtual string FileName { get; set; }
		public virtual DateTime CreationDate { get; set; }
		public virtual int CountAttempts { get; set; }
		public virtual ImageInfo ImageInfo { get; set; }

		public override string ToString()
		{
			// ImageInfo is dereferenced here, so it must be set before ToString is called.
			return string.Format("UploadImageQueueId = {0}; ImageInfoId = {1}; CountAttempts = {2}", Id, ImageInfo.Id, CountAttempts);
		}
	}
}
