/*
 * String keys for journal column headers: date, car, user, litres, fuel, cost, price, sum and
 * comment. Because they are const, the values are compiled into every caller.
 */
namespace SolroNor.Source.Config.Journals.JournalResource {
    internal static class HeaderJournalConst {
        public const string DATE = "Date";
        public const string CAR = "Car";
        public const string USER = "User";
        public const string LITRES = "Litres";
        public const string FUEL = "Fuel";
        public const string COST = "Cost";
        public const string PRICE = "Price";
        public const string SUMM = "Summ";
        public const string COMMENT = "Comment";
    }
}
