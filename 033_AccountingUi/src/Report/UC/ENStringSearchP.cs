/*
 * String match positions Start, Finish, Contain and Match, numbered 0 to 3 by implicit ordering.
 */
namespace AccountingUi.Report.UC;

public enum ENStringSearchP : short { Start, Finish, Contain, Match }
