/*
 * Holds the scheduling options for a run (when it starts, how often it repeats and when it stops)
 * and turns them into concrete times. GetStartDateTime resolves the start option against the
 * current clock. GetStopDateTime takes a start time and the number of executions already done and
 * produces the stop time. The stop result uses DateTime.MaxValue for a schedule with no end and
 * DateTime.MinValue for one whose execution limit is reached; MinValue is earlier than any real
 * time, so it reads as already past.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace PeltaVik.Combine
{
    /// <summary>
    /// Defaults are a repeat value of 10, a start-after value of 10 and a stop-after value of 5;
    /// the option and unit enums have no initializer and start at their zero value, whichever
    /// member that is.
    /// </summary>
    public class ExecuteOptions
    {
        ///*************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        ///*************************************************************************
        public ExecuteOptions()
        {
        }

        ///*************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        ///*************************************************************************
        public ExecuteOptions(int repeatFrequencyValue, RepeatFrequencyOption repeatFrequencyOption)
        {
            // Only the repeat frequency is set here; every other option keeps its initializer, so
            // StopExecutionAfterValue stays 5 and StopExecutionOnError stays true.
            this.RepeatFrequencyValue = repeatFrequencyValue;
            this.RepeatFrequencyOption = repeatFrequencyOption;
        }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets RepeatExecutionOption
        /// </summary>
        /// 
        ///*************************************************************************
        public RepeatExecutionOption RepeatExecutionOption { get; set; } = RepeatExecutionOption.Repeat;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets RepeatFrequencyOption
        /// </summary>
        /// 
        ///*************************************************************************
        public RepeatFrequencyOption RepeatFrequencyOption { get; set; }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets RepeatFrequencyValue
        /// </summary>
        /// 
        ///*************************************************************************
        public int RepeatFrequencyValue { get; set; } = 10;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StartExecutionAfterUnit
        /// </summary>
        /// 
        ///*************************************************************************
        public StartExecutionAfterUnit StartExecutionAfterUnit { get; set; }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StartExecutionAfterValue
        /// </summary>
        /// 
        ///*************************************************************************
        public int StartExecutionAfterValue { get; set; } = 10;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StartExecutionAtDateTime
        /// </summary>
        /// 
        ///*************************************************************************
        public DateTime StartExecutionAtDateTime { get; set; } = DateTime.Now;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StartExecutionOption
        /// </summary>
        /// 
        ///*************************************************************************
        public StartExecutionOption StartExecutionOption { get; set; }

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StopExecutionAfterUnit
        /// </summary>
        /// 
        ///*************************************************************************
        public StopExecutionAfterUnit StopExecutionAfterUnit { get; set; }


        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StopExecutionAfterValue
        /// </summary>
        /// 
        ///*************************************************************************
        public int StopExecutionAfterValue { get; set; } = 5;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StopExecutionAtDateTime
        /// </summary>
        /// 
        ///*************************************************************************
        public DateTime StopExecutionAtDateTime { get; set; } = DateTime.Now;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StopExecutionOnError
        /// </summary>
        /// 
        ///*************************************************************************
        public bool StopExecutionOnError { get; set; } = true;

        ///*************************************************************************
        /// <summary>
        /// Gets / Sets StopExecutionOption
        /// </summary>
        /// 
        ///*************************************************************************
        public StopExecutionOption StopExecutionOption { get; set; }

        ///*************************************************************************
        /// <summary>
        /// Returns start time based on package options
        /// </summary>
        /// 
        ///*************************************************************************
        public DateTime GetStartDateTime()
        {
            // The clock is read here for the default, and the After cases read it again, so their
            // base can differ from this value by a few ticks.
            DateTime startDateTime = DateTime.Now; //default to StartExecutionOption.Now
            // An option other than Now, At and After matches no case and leaves the result at the
            // current time.
            switch (this.StartExecutionOption)
            {
                //execution or first scheduled repeat execution starts now
                case StartExecutionOption.Now: break;

                //first scheduled execution starts 'on date'
                case StartExecutionOption.At: startDateTime = this.StartExecutionAtDateTime; break;

                //first scheduled execution starts 'after' specific time
                case StartExecutionOption.After:
                    // Example: After with Minutes and the default value 10, called at time T,
                    // yields T plus ten minutes; a unit not listed below leaves the current time
                    // from the first line in place.
                    switch (this.StartExecutionAfterUnit)
                    {
                        // A negative value moves the start into the past, and a result beyond the
                        // DateTime range makes AddSeconds and its siblings throw
                        // ArgumentOutOfRangeException.
                        case StartExecutionAfterUnit.Seconds: { startDateTime = DateTime.Now.AddSeconds(this.StartExecutionAfterValue); break; }
                        case StartExecutionAfterUnit.Minutes: { startDateTime = DateTime.Now.AddMinutes(this.StartExecutionAfterValue); break; }
                        case StartExecutionAfterUnit.Hours: { startDateTime = DateTime.Now.AddHours(this.StartExecutionAfterValue); break; }
                        case StartExecutionAfterUnit.Days: { startDateTime = DateTime.Now.AddDays(this.StartExecutionAfterValue); break; }
                    }
                    break;
            }

            return startDateTime;
        }

        ///*************************************************************************
        /// <summary>
        /// Returns stop time base on package options
        /// </summary>
        /// 
        ///*************************************************************************
        public DateTime GetStopDateTime(DateTime startDateTime, int executionCount)
        {
            // MaxValue means the schedule never ends; it is also the result for any unmatched
            // option or unit, and for an execution limit not yet reached.
            DateTime stopDateTime = DateTime.MaxValue; //default to StopExecutionOption.Manual
            switch (this.StopExecutionOption)
            {
                //execution never expires
                case StopExecutionOption.Manual: break;
                // The stored At time is returned as is, with no check that it comes after
                // startDateTime.
                case StopExecutionOption.At: stopDateTime = this.StopExecutionAtDateTime; break;
                // The time units count from the startDateTime passed in, not from the current
                // clock, so a window starts at whatever start the caller supplies; for example
                // start T with Hours and the default 5 gives T plus five hours.
                case StopExecutionOption.After:
                    switch (this.StopExecutionAfterUnit)
                    {
                        case StopExecutionAfterUnit.Seconds: { stopDateTime = startDateTime.AddSeconds(this.StopExecutionAfterValue); break; }
                        case StopExecutionAfterUnit.Minutes: { stopDateTime = startDateTime.AddMinutes(this.StopExecutionAfterValue); break; }
                        case StopExecutionAfterUnit.Hours: { stopDateTime = startDateTime.AddHours(this.StopExecutionAfterValue); break; }
                        case StopExecutionAfterUnit.Days: { stopDateTime = startDateTime.AddDays(this.StopExecutionAfterValue); break; }
                        // Executions ignores startDateTime: with StopExecutionAfterValue 5, counts
                        // 0 through 4 leave MaxValue and a count of 5 or more gives MinValue.
                        case StopExecutionAfterUnit.Executions:
                            if (this.StopExecutionAfterValue <= executionCount)
                            {
                                //this condition will be used on service events 
                                //to determine if schedule has expired
                                stopDateTime = DateTime.MinValue;
                            }
                            break;
                    }
                    break;
            }

            return stopDateTime;
        }
    }
}
