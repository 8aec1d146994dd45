/*
 * Holds one hand's wagers and payouts as plain properties; only Balance has behavior, writing its
 * value through to the app's persisted properties each time it is set.
 */
namespace UltimateTexasHoldem
{
	using System;
	using Xamarin.Forms;

	public class Bank
    {
		public float _balance;
		public float PreviousBet { get; set; }
		public float PreviousTrips { get; set; } 
		public float Blind { get; set; }
		public float BlindPay { get; set; }
		public float Play { get; set; }
		public float PlayPay { get; set; }
		public float Ante { get; set; }
		public float Trips { get; set; }
		public float TripsPay { get; set; }
		public float WinAmount { get; set; }
		public float LoseAmount { get; set; }
		public float TotalBet { get; set; }
		public float Balance { get { return _balance; } set { _balance = value; OnBankBalanceChanged(); } }

		protected virtual void OnBankBalanceChanged()
		{
			// The cast truncates toward zero, so a balance of 12.75 is saved as 12.
			int value = (int)this.Balance;
			if (Application.Current.Properties.ContainsKey("bankBalance"))
				Application.Current.Properties["bankBalance"] = value;
			else
				Application.Current.Properties.Add("bankBalance", value);

			// The save is not awaited, so the setter returns before the write completes.
			Application.Current.SavePropertiesAsync();
		}
	}
}
