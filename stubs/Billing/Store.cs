// Stand-in for the app store's billing service (not a real store): every purchase is answered
// unpaid. Only a test's own call to AnswerPaid makes it answer paid.
using System;

namespace Billing
{
	public static class Store
	{
		static bool s_Paid;

		/// <summary>Tests only: the answer the store gives to the next purchases.</summary>
		public static void AnswerPaid(bool paid) => s_Paid = paid;

		/// <summary>Asks the store for a product; the answer says whether it was paid.</summary>
		public static void Buy(string productId, Action<bool> onAnswer) => onAnswer(s_Paid);
	}
}
