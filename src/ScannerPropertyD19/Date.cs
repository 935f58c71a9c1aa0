/*
 * Keeps a date and time as separate integer parts from JSON, plus a format code, and turns both
 * into display strings.
 */
using Newtonsoft.Json;
using System;

namespace DRScannerAdministrationTool.ScannerPropertyD19
{
    public class Date : SharedParams
    {
        [JsonProperty("year")]
        public int Year { get; set; }

        [JsonProperty("month")]
        public int Month { get; set; }

        [JsonProperty("day")]
        public int Day { get; set; }

        [JsonProperty("hour")]
        public int Hour { get; set; }

        [JsonProperty("minute")]
        public int Minute { get; set; }

        [JsonProperty("format")]
        public int Format { get; set; }

        public string DateToDisplay
        {
            get
            {
                // Each part is zero-padded into twelve digits, for example Month 3 becomes "03"
                // and Year 5 becomes "0005". The result is then parsed with the matching pattern.
                // A part out of range, such as Month 13 or Hour 24, makes ParseExact throw
                // FormatException. The DateTime is shown with the current culture's default
                // format, not the pattern that Format selects.
                return DateTime.ParseExact(string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}", Year, Month, Day, Hour, Minute), "yyyyMMddHHmm", null).ToString();
            }
        }
        public string FormatToDisplay
        {
            get
            {
                // Codes 1 and 2 put the month or the day first. Code 0 and any unknown code show
                // the year-first pattern.
                switch (Format)
                {
                    case 0: return "YYYY/MM/DD";
                    case 1: return "MM/DD/YYYY";
                    case 2: return "DD/MM/YYYY";
                    default: return "YYYY/MM/DD";
                }
            }
        }
    }
}
