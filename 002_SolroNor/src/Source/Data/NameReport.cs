/*
 * Report kinds numbered 0 to 4, from UserReport to Transaction.
 */
namespace SolroNor.Source.Data {
    public enum NameReport {
        UserReport = 0,
        Cars = 1,
        Org = 2,
        SumOrg = 3,
        Transaction = 4
    }
}
