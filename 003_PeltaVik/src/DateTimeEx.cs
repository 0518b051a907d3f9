//	DateTimeEx.cs

using System;

namespace PeltaVik
{
	public class DateTimeEx
	{
		/// <param name="date">A value that specifies the day, month, and year of the new System.DateTime.</param>
		/// <param name="time">A value that specifies the hour, minute and second of the new System.DateTime.</param>
		/// <returns>An object that specifies the given date and time.</returns>
		public static DateTime Create(DateTime date, DateTime time, bool zeroOutSeconds)
		{
			return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, zeroOutSeconds ? 0 : time.Second);
		}
		
		/// <summary>
		/// Treats every year as 52 weeks, so the count can be off by one across a 53-week year; a
		/// negative result means endDate is earlier.
		/// </summary>
		public static int GetWeekDifference(DateTime startDate, DateTime endDate)
		{
			int weeks = 0;
			
			int startYear = startDate.Year;
			int endYear = endDate.Year;
			
			int startWeek = GetWeekOfYear(startDate);
			int endWeek = GetWeekOfYear(endDate);
			
			// Use the year that each week number belongs to.
			startYear += (12 == startDate.Month && 1 == startWeek) ? 1 : ((1 == startDate.Month && startWeek >= 52) ? -1 : 0);
			endYear += (12 == endDate.Month && 1 == endWeek) ? 1 : ((1 == endDate.Month && endWeek >= 52) ? -1 : 0);
			
			if (startYear == endYear)
			{
				weeks = endWeek - startWeek;
			}
			else if (startYear + 1 == endYear)
			{
				weeks = (52 - startWeek) + endWeek;
			}
			else if (startYear < endYear)
			{
				weeks = ((endYear - startYear - 1) * 52) + (52 - startWeek) + endWeek;
			}
			else
			{
				weeks = -(((startYear - endYear - 1) * 52) + (52 - endWeek) + startWeek);
			}
			
			return weeks;
		}

		/// <summary>
		/// Maps Sunday from 0 to 7, making Monday day 1, so daysFirstWeek is the number of days
		/// from 1 January up to the first Sunday.
		/// </summary>
		public static int GetWeekOfYear(DateTime date)
		{
			bool isFourDaysInWeek = false;
			int dayOfYear = date.DayOfYear;
			
			int startDayOfWeek = (int) new DateTime(date.Year, 1, 1).DayOfWeek;
			int endDayOfWeek = (int) new DateTime(date.Year, 12, 31).DayOfWeek;

			if (0 == startDayOfWeek)
			{
				startDayOfWeek = 7;
			}
			
			if (0 == endDayOfWeek)
			{
				endDayOfWeek = 7;
			}

			int daysFirstWeek = 8 - startDayOfWeek;
			int daysLastWeek = 8 - endDayOfWeek;

			if (4 == startDayOfWeek || 4 == endDayOfWeek)
			{
				isFourDaysInWeek = true;
			}

			// For example, with 1 January on a Thursday, daysFirstWeek is 4, so 8 January gives
			// ceil(4/7) = 1 and then 2 after the increment below.
			int week = (int) Math.Ceiling((double) ((dayOfYear - daysFirstWeek) / 7d));
			int weekOfYear = week;
			if (daysFirstWeek >= 4)
			{
				weekOfYear++;
			}
			
			// A year whose first or last day is a Thursday keeps a week 53; otherwise the days
			// past week 52 belong to week 1 of the next year.
			if (weekOfYear > 52 && !isFourDaysInWeek)
			{
				weekOfYear = 1;
			}
			
			// Days before the first full week take the week number of the previous 31 December.
			if (0 == weekOfYear)
			{
				weekOfYear = GetWeekOfYear(new DateTime(date.Year-1, 12, 31));
			}
			
			return weekOfYear;
		}
	}
}
