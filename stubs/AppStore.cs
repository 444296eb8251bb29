// Stand-in for the phone app store's billing (in-app purchases). No app store is rebuilt: every purchase
// answers not paid and says so on the store's page, and the purchase's handler runs only on a paid
// answer. Only a test's own call (AnswersPaid, seen by the tests alone) makes it answer paid.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace AppStore
{
    public static class Billing
    {
        internal static bool AnswersPaid;

        /// <summary>Buys the product; onPaid is what runs once the store reports the purchase completed.</summary>
        public static void Buy(string product, Action onPaid)
        {
            UnityEngine.EngineLoop.Screen.WriteLine("[store] " + product + ": " + (AnswersPaid ? "paid" : "not paid"));
            if (AnswersPaid) onPaid();
        }
    }
}
