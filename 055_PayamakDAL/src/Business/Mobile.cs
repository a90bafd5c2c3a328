/*
 * Classifies a phone-number string once, in the constructor, and exposes the result through
 * read-only flags and a normalized Mob value. The input is passed through Text.RemoveNoNumbers,
 * and a chain of length-and-prefix tests then picks one branch. Four digits set NumFour,
 * panel-style prefixes set Panel, numbers starting 21 or 021 set NumTeh, and the 10-, 11- and
 * 12-digit mobile forms are rewritten to an 11-digit form beginning with 0. Mobile forms then pass
 * a second prefix check that sets exactly one of IranCell, Rightel or HamraheAval, or rejects the
 * number. An exception is logged, and the flags keep whatever was set before it.
 */
using System;
using PacketParser;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    public class Mobile
    {

        /// <summary>
        /// Set only by the 10-, 11- and 12-digit mobile branches. It gates the operator lookup at the
        /// end of the constructor.
        /// </summary>
        private bool _IsMob;
        /// <summary>
        /// Normalized number. For example, 9123456789 becomes 09123456789, 989351234567 becomes
        /// 09351234567 and 2112345 becomes 02112345; a rejected input leaves it empty.
        /// </summary>
        public string Mob { get; } = "";

        public Mobile(string Number)
        {
            try
            {

                // The parameter is overwritten, so every test below and every value stored in Mob
                // uses the returned string, not the raw input. The tests join their parts with &
                // rather than &&, so the Substring calls run even when the length test fails. A
                // result shorter than four characters therefore throws in the five-digit test and
                // ends in the catch, with Correct false and Mob empty.
                Number = Text.RemoveNoNumbers(Number, "");

                // Four digits are accepted as they are, with no prefix check, and _IsMob false
                // keeps them out of the operator lookup.
                if (Number.Length == 4)
                {
                    Correct = true;
                    NumFour = true;
                    Mob = Number;
                    _IsMob = false;
                }
                else if (Number.Length == 5 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 2) == "21" ||
                         Number.Substring(0, 4) == "2000")
                        )
                {
                    // Five-digit numbers: the inner test sends the 1000, 3000, 5000, 9000 and 2000
                    // prefixes to Panel unchanged. Only the 21 prefix falls to the else, where a
                    // leading 0 is added, so 21345 becomes 021345.
                    Correct = true;
                    _IsMob = false;
                    if (Number.Substring(0, 1) == "1" || Number.Substring(0, 1) == "3" ||
                        Number.Substring(0, 1) == "5" || Number.Substring(0, 1) == "9" || Number.Substring(0, 2) == "20")
                    {
                        Panel = true;
                        Mob = Number;
                    }
                    else
                    {
                        NumTeh = true;
                        Mob = "0" + Number;
                    }

                }
                else if (Number.Length == 6 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 2) == "21" ||
                         Number.Substring(0, 4) == "2000" ||
                         Number.Substring(0, 3) == "021")
                        )
                {
                    // Six digits follow the same split, with 021 also accepted. A 21 number gets a
                    // 0 prepended, while a 021 number already has it and is kept, so 213456
                    // becomes 0213456 and 021345 stays 021345.
                    Correct = true;
                    _IsMob = false;
                    if (Number.Substring(0, 1) == "1" || Number.Substring(0, 1) == "3" ||
                        Number.Substring(0, 1) == "5" || Number.Substring(0, 1) == "9" || Number.Substring(0, 2) == "20")
                    {
                        Panel = true;
                        Mob = Number;
                    }
                    else
                    {
                        NumTeh = true;
                        // In this else the number starts with 0 or 2 but not 20, so only the 21
                        // and 021 prefixes can reach here, and one of the two tests always
                        // matches.
                        if (Number.Substring(0, 2) == "21")
                        {
                            Mob = "0" + Number;
                        }
                        else if (Number.Substring(0, 3) == "021")
                        {
                            Mob = Number;
                        }
                    }

                }
                else if (Number.Length == 7 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 2) == "21" ||
                         Number.Substring(0, 4) == "2000" ||
                         Number.Substring(0, 3) == "021")
                        )
                {
                    // The seven-, eight- and nine-digit branches apply the six-digit rules
                    // unchanged; only the length differs.
                    Correct = true;
                    _IsMob = false;
                    if (Number.Substring(0, 1) == "1" || Number.Substring(0, 1) == "3" ||
                        Number.Substring(0, 1) == "5" || Number.Substring(0, 1) == "9" || Number.Substring(0, 2) == "20")
                    {
                        Panel = true;
                        Mob = Number;
                    }
                    else
                    {
                        NumTeh = true;
                        if (Number.Substring(0, 2) == "21")
                        {
                            Mob = "0" + Number;
                        }
                        else if (Number.Substring(0, 3) == "021")
                        {
                            Mob = Number;
                        }
                    }

                }
                else if (Number.Length == 8 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 2) == "21" ||
                         Number.Substring(0, 4) == "2000" ||
                         Number.Substring(0, 3) == "021")
                        )
                {
                    Correct = true;
                    _IsMob = false;
                    if (Number.Substring(0, 1) == "1" || Number.Substring(0, 1) == "3" ||
                        Number.Substring(0, 1) == "5" || Number.Substring(0, 1) == "9" || Number.Substring(0, 2) == "20")
                    {
                        Panel = true;
                        Mob = Number;
                    }
                    else
                    {
                        NumTeh = true;
                        if (Number.Substring(0, 2) == "21")
                        {
                            Mob = "0" + Number;
                        }
                        else if (Number.Substring(0, 3) == "021")
                        {
                            Mob = Number;
                        }
                    }

                }
                else if (Number.Length == 9 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 2) == "21" ||
                         Number.Substring(0, 4) == "2000" ||
                         Number.Substring(0, 3) == "021")
                        )
                {
                    Correct = true;
                    _IsMob = false;
                    if (Number.Substring(0, 1) == "1" || Number.Substring(0, 1) == "3" ||
                        Number.Substring(0, 1) == "5" || Number.Substring(0, 1) == "9" || Number.Substring(0, 2) == "20")
                    {
                        Panel = true;
                        Mob = Number;
                    }
                    else
                    {
                        NumTeh = true;
                        if (Number.Substring(0, 2) == "21")
                        {
                            Mob = "0" + Number;
                        }
                        else if (Number.Substring(0, 3) == "021")
                        {
                            Mob = Number;
                        }
                    }

                }
                else if (Number.Length == 13 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 4) == "2000")
                        )
                {
                    // Thirteen- and fourteen-digit numbers are accepted only with the four-digit
                    // panel prefixes. The 21 and 021 forms of these lengths fall through to
                    // rejection.
                    Correct = true;
                    _IsMob = false;
                    Panel = true;
                    Mob = Number;
                }
                else if (Number.Length == 14 &
                         (Number.Substring(0, 4) == "1000" ||
                          Number.Substring(0, 4) == "3000" ||
                          Number.Substring(0, 4) == "5000" ||
                          Number.Substring(0, 4) == "9000" ||
                          Number.Substring(0, 4) == "2000")
                        )
                {
                    Correct = true;
                    _IsMob = false;
                    Panel = true;
                    Mob = Number;
                }
                else if (Number.Length == 10 &
                        (Number.Substring(0, 2) == "91" ||
                         Number.Substring(0, 2) == "93" ||
                         Number.Substring(0, 3) == "901" ||
                         Number.Substring(0, 3) == "902" ||
                         Number.Substring(0, 3) == "903" ||
                         Number.Substring(0, 3) == "920" ||
                         Number.Substring(0, 3) == "921" ||
                         Number.Substring(0, 3) == "922" ||
                         Number.Substring(0, 3) == "990" ||
                         Number.Substring(0, 3) == "991")
                        )
                {
                    // Ten-digit mobile form without the leading 0. This branch is tested before
                    // the ten-digit panel branch, and prepending 0 gives the 11-digit form the
                    // operator lookup expects, so 9021234567 becomes 09021234567.
                    Correct = true;
                    Mob = "0" + Number;
                    _IsMob = true;
                }
                else if (Number.Length == 10 &
                (Number.Substring(0, 4) == "1000" ||
                 Number.Substring(0, 4) == "3000" ||
                 Number.Substring(0, 4) == "5000" ||
                 Number.Substring(0, 4) == "9000" ||
                 Number.Substring(0, 4) == "2000" ||
                 Number.Substring(0, 2) == "21" ||
                 Number.Substring(0, 3) == "021")
                )
                {
                    // Ten-digit panel, 21 and 021 numbers follow the six-digit rules, so
                    // 2112345678 becomes 02112345678.
                    Correct = true;
                    _IsMob = false;
                    if (Number.Substring(0, 1) == "1" || Number.Substring(0, 1) == "3" ||
                        Number.Substring(0, 1) == "5" || Number.Substring(0, 1) == "9" || Number.Substring(0, 2) == "20")
                    {
                        Panel = true;
                        Mob = Number;
                    }
                    else
                    {
                        NumTeh = true;
                        if (Number.Substring(0, 2) == "21")
                        {
                            Mob = "0" + Number;
                        }
                        else if (Number.Substring(0, 3) == "021")
                        {
                            Mob = Number;
                        }
                    }

                }
                else if (Number.Length == 11 &
                         (Number.Substring(0, 3) == "091" ||
                          Number.Substring(0, 3) == "093" ||
                          Number.Substring(0, 4) == "0901" ||
                          Number.Substring(0, 4) == "0902" ||
                          Number.Substring(0, 4) == "0903" ||
                          Number.Substring(0, 4) == "0920" ||
                          Number.Substring(0, 4) == "0921" ||
                          Number.Substring(0, 4) == "0922" ||
                          Number.Substring(0, 4) == "0990" ||
                          Number.Substring(0, 4) == "0991")
                        )
                {
                    // Eleven digits that already start with 0 and a mobile prefix are stored
                    // unchanged, as with 09123456789.
                    Correct = true;
                    Mob = Number;
                    _IsMob = true;
                }
                else if (Number.Length == 11 &
                         (Number.Substring(0, 4) == "1000" ||
                          Number.Substring(0, 4) == "3000" ||
                          Number.Substring(0, 4) == "5000" ||
                          Number.Substring(0, 4) == "9000" ||
                          Number.Substring(0, 4) == "2000" ||
                          Number.Substring(0, 3) == "021")
                        )
                {
                    // Eleven-digit non-mobile numbers: 021 sets NumTeh and any other accepted
                    // prefix sets Panel, so exactly one of the two is true. Mob keeps the number
                    // as given.
                    Correct = true;
                    _IsMob = false;
                    NumTeh = Number.Substring(0, 3) == "021";
                    Panel = !NumTeh;
                    Mob = Number;
                }
                else if (Number.Length == 12 &
                        Number.Substring(0, 2) == "98")
                {
                    // Twelve digits starting 98 lose those two digits and get a 0 in front, so
                    // 989351234567 becomes 09351234567. Only the first two digits are checked
                    // here; the operator lookup below rejects a number whose next digits match no
                    // list.
                    Correct = true;
                    Mob = "0" + Number.Substring(2, 10);
                    _IsMob = true;
                }
                else if (Number.Length == 12 &
                        (Number.Substring(0, 4) == "1000" ||
                         Number.Substring(0, 4) == "3000" ||
                         Number.Substring(0, 4) == "5000" ||
                         Number.Substring(0, 4) == "9000" ||
                         Number.Substring(0, 4) == "2000")
                        )
                {
                    // Twelve-digit numbers with a panel prefix are stored unchanged and marked
                    // Panel.
                    Correct = true;
                    _IsMob = false;
                    Panel = true;
                    Mob = Number;
                }
                else if (Number.Length > 14 &
                         Number.Length < 21)
                {
                    // Any result of 15 to 20 digits is accepted as Panel with no prefix check.
                    // Results of 21 digits or more, and lengths not matched above, go to the
                    // rejection branch.
                    Correct = true;
                    _IsMob = false;
                    Panel = true;
                    Mob = Number;
                }
                else
                {
                    // Rejection sets Correct false and empties Mob, and sets no category flag.
                    Correct = false;
                    Mob = "";
                }
                // The operator lookup runs only after the three mobile branches. There Mob is
                // already 11 digits with a leading 0, so the prefixes below compare against the
                // same form whatever the input length was.
                if (Correct && _IsMob)
                {
                    if (Mob.Substring(0, 3) == "093" ||
                    Mob.Substring(0, 4) == "0901" ||
                    Mob.Substring(0, 4) == "0902" ||
                    Mob.Substring(0, 4) == "0903")
                    {
                        IranCell = true;
                    }
                    else if (Mob.Substring(0, 4) == "0920" ||
                             Mob.Substring(0, 4) == "0921" ||
                             Mob.Substring(0, 4) == "0922")
                    {
                        Rightel = true;
                    }
                    else if (Mob.Substring(0, 3) == "091" ||
                             Mob.Substring(0, 4) == "0990" ||
                             Mob.Substring(0, 4) == "0991")
                    {
                        HamraheAval = true;
                    }
                    else
                    {
                        // A mobile-shaped number whose prefix matches no operator list is rejected
                        // here, even though Correct was already set true. For example, a 12-digit
                        // 98 number that becomes 09451234567 ends here.
                        Correct = false;
                        Mob = "";
                    }
                }


            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failed classification shows only
                // as unset flags and, when no branch completed, an empty Mob.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// شماره تلفن همراه اول باشد یا خیر
        /// </summary>
        public bool HamraheAval { get; }

        /// <summary>
        /// شماره تلفن همراه ایرانسل باشد یا خیر
        /// </summary>
        public bool IranCell { get; }

        /// <summary>
        /// شماره تلفن همراه رایت تل باشد یا خیر
        /// </summary>
        public bool Rightel { get; }

        /// <summary>
        /// شماره تلفن شماره صحیح است یا خیر
        /// </summary>
        public bool Correct { get; }

        /// <summary>
        /// شماره تلفن مربوط به پنل است یا خیر
        /// </summary>
        public bool Panel { get; }

        /// <summary>
        /// شماره تلفن چهار رقمی است یا خیر
        /// </summary>
        public bool NumFour { get; }

        /// <summary>
        /// شماره تلفن ثابت تهران است یا خیر
        /// </summary>
        public bool NumTeh { get; }

    }
}
