/*
 * Plain data classes for SponsorPay responses. Each response type extends AbstractResponse, which
 * carries only a success flag. Each adds its own error detail and a payload: offer or ad
 * availability, an ad close reason, or a currency transaction.
 */
using UnityEngine;

namespace SponsorPay
{
	public class BrandEngageResponse : AbstractResponse
	{
		public BrandEngageResponse() {
		}
		public string error {
			get;
			set;
		}
		public bool offersAvailable {
			get;
			set;
		}
	}

	public class InterstitialResponse : AbstractResponse
	{
		public InterstitialResponse() {
		}
		public string error {
			get;
			set;
		}
		public bool adsAvailable {
			get;
			set;
		}
	}

	public class InterstitialAdStatus : AbstractResponse
	{
		public InterstitialAdStatus() {
		}
		public string error {
			get;
			set;
		}
		public string closeReason {
			get;
			set;
		}
	}

	public class VCSResponse : AbstractResponse
	{
		public VCSResponse() {
		}
		/// <summary>
		/// Unlike the other responses, this error is a structured RequestError with type, code and
		/// message, not a string.
		/// </summary>
		public RequestError error {
			get;
			set;
		}
		public SuccessfulCurrencyResponse transaction {
			get;
			set;
		}
	}
	/// <summary>
	/// This is the transaction payload of VCSResponse.
	/// </summary>
	public class SuccessfulCurrencyResponse
	{
		public SuccessfulCurrencyResponse() {
		}
		public string LatestTransactionId {
			get;
			set;
		}
		public double DeltaOfCoins {
			get;
			set;
		}
		public string CurrencyId {
			get;
			set;
		}
		public string CurrencyName {
			get;
			set;
		}
	}
	public class RequestError
	{
		public RequestError() {
		}
		public string Type {
			get;
			set;
		}
		public string Code {
			get;
			set;
		}
		public string Message {
			get;
			set;
		}
	}
	/// <summary>
	/// This is the base of all four response classes, and success stays false until it is set.
	/// </summary>
	public class AbstractResponse
	{
		public AbstractResponse() {
		}
		public bool success {
			get;
			set;
		}
	}
}
