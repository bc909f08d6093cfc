// Stand-in for Google Analytics (GoogleAnalyticsV3 and its hit builders): each hit is written to the log
// with its fields.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>
	/// Only writes the hit to the Unity log; the real plug-in sends it to Google Analytics.
	/// </summary>
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("[GA] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		LogEvent(builder.category, builder.action, builder.label, builder.value);
	}

	public void LogTransaction(TransactionHitBuilder builder)
	{
		Debug.Log("[GA] transaction " + builder.transactionId + " / " + builder.affiliation + " / " + builder.revenue + " "
			+ builder.currencyCode + " / tax " + builder.tax + " / shipping " + builder.shipping);
	}
}

public class EventHitBuilder
{
	internal string category, action, label;
	/// <summary>
	/// No setter here fills value, so an event logged through LogEvent(builder) always carries 0.
	/// </summary>
	internal long value;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
}

public class TransactionHitBuilder
{
	internal string transactionId, affiliation, currencyCode;
	internal double revenue, tax, shipping;

	public TransactionHitBuilder SetTransactionID(string id) { transactionId = id; return this; }
	public TransactionHitBuilder SetAffiliation(string value) { affiliation = value; return this; }
	public TransactionHitBuilder SetRevenue(double value) { revenue = value; return this; }
	public TransactionHitBuilder SetTax(double value) { tax = value; return this; }
	public TransactionHitBuilder SetShipping(double value) { shipping = value; return this; }
	public TransactionHitBuilder SetCurrencyCode(string value) { currencyCode = value; return this; }
}
