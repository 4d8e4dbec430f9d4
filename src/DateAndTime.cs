/*
 * Holds time as separate calendar fields so LiveSystem can measure the wall-clock time between
 * sessions and save it as JSON. GetTime fills the fields from the local clock. GetTimeDifference
 * subtracts two records field by field, borrowing as it goes. AddSeconds and SubtractSeconds carry
 * or borrow across fields, and GetTotalSeconds and GetTimeInMinutes reduce the fields to one
 * number. A month counts as 30 days, and a year as 12 months or 365 days, so results are
 * approximate across month boundaries.
 */
using System;
using UnityEngine;
[Serializable]
class DateAndTime
{
    public int Year, Month, Day, Hour, Seconds, Minute, Milliseconds;

    /// <summary>
    /// Counts only Day, Hour, Minute and Seconds; Month, Year and Milliseconds are left out. For
    /// example, 1 h 2 min 3 s gives 3600 + 120 + 3 = 3723.
    /// </summary>
    public int GetTotalSeconds()
    {
        int totalSeconds = Seconds;

        totalSeconds += Minute * 60;
        totalSeconds += Hour * 60 * 60;
        totalSeconds += Day * 24 * 60 * 60;

        return totalSeconds;
    }

    /// <summary>
    /// Adds units from smallest to largest and stops as soon as the total reaches maximum, so the
    /// result can exceed maximum. For example, with Minute 20, Hour 1 and maximum 60, the total is
    /// 20 and then 80, and 80 is returned.
    /// </summary>
    public long GetTimeInMinutes(long maximum)
    {
        long totalMinutes = 0;
        totalMinutes += Minute;
        if (totalMinutes >= maximum) { return totalMinutes; }

        totalMinutes += Hour * 60;
        if (totalMinutes >= maximum) { return totalMinutes; }

        totalMinutes += Day * 60 * 24;
        if (totalMinutes >= maximum) { return totalMinutes; }

        totalMinutes += Month * 30 * 24 * 60;
        if (totalMinutes >= maximum) { return totalMinutes; }

        totalMinutes += Year * 365 * 24 * 60;
        return totalMinutes;
    }

    /// <summary>
    /// Stores time_1 minus time_2 in this instance. All fields must start at zero, as in a new
    /// instance, because each borrow assigns -1 to the next field and the next step adds onto it.
    /// For example, 10:05:10 minus 09:59:50: seconds -40 borrow to 20, minutes -1 + (5 - 59) = -55
    /// borrow to 5, hours -1 + 1 = 0, giving 5 min 20 s.
    /// </summary>
    public void GetTimeDifference(DateAndTime time_1, DateAndTime time_2)
    {
        Milliseconds = time_1.Milliseconds - time_2.Milliseconds;

        if (Milliseconds < 0)
        {
            Seconds = -1;
            Milliseconds += 1000;
        }

        Seconds += time_1.Seconds - time_2.Seconds;
        if (Seconds < 0)
        {
            Minute = -1;
            Seconds += 60;
        }

        Minute += time_1.Minute - time_2.Minute;
        if (Minute < 0)
        {
            Hour = -1;
            Minute += 60;
        }

        Hour += time_1.Hour - time_2.Hour;
        if (Hour < 0)
        {
            Day = -1;
            Hour += 24;
        }

        Day += time_1.Day - time_2.Day;
        if (Day < 0)
        {
            Month = -1; // represents 30 days
            Day += 30;
        }

        Month += time_1.Month - time_2.Month;
        if (Month < 0)
        {
            Year = -1; // represents 12 months
            Month += 12;
        }

        Year += time_1.Year - time_2.Year;

    }

    /// <summary>
    /// Uses local time, not UTC, so a clock or time-zone change between sessions shifts any
    /// difference measured later.
    /// </summary>
    public void GetTime()
    {
        DateTime now = System.DateTime.Now;

        Year = now.Year;
        Month = now.Month;
        Day = now.Day;
        Hour = now.Hour;
        Minute = now.Minute;
        Seconds = now.Second;
        Milliseconds = now.Millisecond;
    }

    /// <summary>
    /// A higher unit is normalized only when the unit below it overflowed. For example, 50 s plus
    /// 4000 gives 4050 s, which becomes 67 min 30 s and then 1 h 7 min 30 s.
    /// </summary>
    public void AddSeconds(int seconds)
    {
        Seconds += seconds;

        if (Seconds >= 60)
        {
            Minute += Seconds / 60;
            Seconds %= 60;

            if (Minute >= 60)
            {
                Hour += Minute / 60;
                Minute %= 60;

                if (Hour >= 24)
                {
                    Day += Hour / 24;
                    Hour %= 24;

                    if (Day > 30)
                    {
                        Month += Day / 30;
                        Day %= 30;

                        if (Month >= 12)
                        {
                            Year += Month / 12;
                            Month %= 12;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Borrows downward, the inverse of AddSeconds. For example, 46 min 40 s minus 1800 gives 16 min
    /// 40 s.
    /// </summary>
    public void SubtractSeconds(int seconds)
    {
        Seconds -= seconds;

        if (Seconds < 0)
        {
            // The borrow is rounded up so Seconds lands in 0..59: -1 borrows 1 minute and gives
            // 59, -60 borrows 1 and gives 0, and -61 borrows 2 and gives 59. The same pattern is
            // used for each higher unit.
            int minutes = (59 - Seconds) / 60;
            Minute -= minutes;
            Seconds += minutes * 60;

            if (Minute < 0)
            {
                int hours = (59 - Minute) / 60;
                Hour -= hours;
                Minute += hours * 60;

                if (Hour < 0)
                {
                    int days = (23 - Hour) / 24;
                    Day -= days;
                    Hour += days * 24;

                    if (Day < 0)
                    {
                        int months = (29 - Day) / 30;
                        Month -= months;
                        Day += months * 30;

                        if (Month < 0)
                        {
                            int years = (11 - Month) / 12;
                            Year -= years;
                            Month += years * 12;
                        }
                    }
                }
            }
        }
    }
}
