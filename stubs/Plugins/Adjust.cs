// Stands in for the Adjust SDK's Adjust and AdjustEvent (com.adjust.sdk): tracking prints the event token and
// any revenue instead of sending them.
using System;

namespace com.adjust.sdk
{
	public class Adjust : UnityEngine.MonoBehaviour
	{
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			var e = adjustEvent;
			Console.WriteLine("[Adjust] event " + e.eventToken + (e.currency == null ? "" : " revenue " + e.revenue + " " + e.currency));
		}
	}

	public class AdjustEvent
	{
		internal string eventToken, currency;
		internal double revenue;

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void setRevenue(double amount, string currency) { revenue = amount; this.currency = currency; }
	}
}
