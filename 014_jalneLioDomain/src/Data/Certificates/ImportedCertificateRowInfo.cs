/*
 * Holds one parsed row of a certificate import. ImportCertificateInfo carries the certificate
 * values. ImportedCertificateRowInfo wraps it with the row number, or records a failed row through
 * the base ImportedRowInfo using the error message, the raw source text and the row number. The
 * success constructor passes its arguments unchanged into ImportCertificateInfo.
 */
using System;

using jalneLio.Common.Enums;
using jalneLio.Domain.BO;

using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Certificates {
	public class ImportCertificateInfo {
		public string Number { get; set; }
		public DateTime Date { get; set; }
		public int LifeTime { get; set; }
		public int Nominal { get; set; }
		public int Balance { get; set; }
		public CertificateType CertificateType { get; set; }
		public bool Activated { get; set; }
		
		public DateTime? ActivationDate { get; set; }
		
		[CanBeNull]
		public SpecificLoginInfo Guest { get; set; }
		
		public ImportCertificateInfo(
			[NotNull] string number,
			DateTime date,
			int lifeTime,
			int nominal,
			int balance,
			CertificateType certificateType,
			[CanBeNull] bool? activated,
			[CanBeNull] DateTime? activationDate, 
			[CanBeNull] SpecificLoginInfo guest) {

			this.Number = number;
			this.Date = date;
			this.LifeTime = lifeTime;
			this.Nominal = nominal;
			this.Balance = balance;
			this.CertificateType = certificateType;
			// A null activation flag becomes false. ActivationDate is stored as given and is not
			// checked against Activated.
			this.Activated = activated.GetValueOrDefault();
			this.ActivationDate = activationDate;
			this.Guest = guest;
		}
	}
	
	public class ImportedCertificateRowInfo: ImportedRowInfo {
		public ImportCertificateInfo ImportInfo { get; }

		public ImportedCertificateRowInfo(long rowNumber, string certNumber, DateTime date, int lifeTime,
			int nominal,
			int balance, CertificateType certificateType, [CanBeNull] bool? activated, [CanBeNull] DateTime? activationDate, 
			[CanBeNull] SpecificLoginInfo guest) {

			// Only RowNumber is set on this path. SourceRow is not filled, unlike in
			// ImportedGuestRowInfo.
			this.RowNumber = rowNumber;
			this.ImportInfo = new ImportCertificateInfo(
				certNumber, date, lifeTime, nominal, balance, certificateType, 
				activated, activationDate, guest);
		}

		/// <summary>
		/// ImportInfo is never assigned for rows built this way, so it stays null and readers must
		/// check for that.
		/// </summary>
		public ImportedCertificateRowInfo(string errorMessage, string sourceRow, long rowNumber)
			: base(errorMessage, sourceRow, rowNumber) {
		}
	}
}
