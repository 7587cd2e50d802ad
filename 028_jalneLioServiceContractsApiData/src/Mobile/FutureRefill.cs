/*
 * Planned top-up of a wallet: the refill id, wallet name, amount and program type. Each is
 * required on the wire and set through the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "futureRefill")] 
	public class FutureRefill
	{
		/// <summary>
		/// programType is a plain int, the same representation AvailablePayment uses.
		/// </summary>
		public FutureRefill(Guid id, string walletName, decimal sum, int programType)
		{
			Id = id;
			WalletName = walletName;
			Sum = sum;
			ProgramType = programType;
		}

        [DataMember(Name = "id", IsRequired = true)] 
		public Guid Id { get; set; }

        [DataMember(Name = "walletName", IsRequired = true)]
		public string WalletName { get; set; }

        [DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum { get; set; }
        
        [DataMember(Name = "programType", IsRequired = true)]
        public int ProgramType { get; set; }

        /// <summary>
        /// Omits ProgramType and prints only the id, wallet name and sum.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Id: {0}, WalletName: {1}, Sum: {2}", Id, WalletName, Sum);
        }
	}
}
