/*
 * Works over ADI log records held as strings: finds the earliest QSO date, tests whether a record
 * holds the core fields of a contact, and builds the output file name. Results go into Global
 * properties, so SetFirstQsoDate and the call sign, park and region settings must be in place
 * before GetPotaAdiFilename runs.
 */
using System;
using System.IO;
using System.Text;

namespace POTA_ADI_File_Cleaner
{
    public class Methods
    {
        /// <summary>
        /// Each element is one record. The method keeps a running minimum in Global.FirstQsoDate,
        /// and a value left from an earlier log is compared against rather than replaced.
        /// </summary>
        public static void SetFirstQsoDate(string[] logfile)
        {
            foreach (string qso in logfile)
            {
                // Takes the 8 characters that start 12 past the first match of the date tag.
                string qsoDate = qso.Substring(qso.IndexOf(Properties.Resources.QsoDateField) + 12, 8);

                if (string.IsNullOrEmpty(Global.FirstQsoDate))
                {
                    Global.FirstQsoDate = qsoDate;
                }
                else
                {
                    // Compares the dates as unsigned integers, so fixed-width year-month-day
                    // digits sort in calendar order. A value with non-digits makes Convert throw.
                    if (Convert.ToUInt32(Global.FirstQsoDate) > Convert.ToUInt32(qsoDate))
                    {
                        Global.FirstQsoDate = qsoDate;
                    }
                }
            }
        }

        /// <summary>
        /// The result depends only on call, band, mode, time-on and date each appearing somewhere
        /// in the record text, because every later test also needs those five.
        /// </summary>
        private static bool IsValidMinimumPotaQso(string record)
        {
            bool returnValue = false;

            if (record.Contains(Properties.Resources.CallField) && record.Contains(Properties.Resources.BandField) && record.Contains(Properties.Resources.ModeField) 
                && record.Contains(Properties.Resources.TimeOnField) && record.Contains(Properties.Resources.QsoDateField))
            {
                returnValue = true;
            }
            else if (record.Contains(Properties.Resources.CallField) && record.Contains(Properties.Resources.BandField) && record.Contains(Properties.Resources.ModeField) 
                && record.Contains(Properties.Resources.TimeOnField) && record.Contains(Properties.Resources.QsoDateField) && record.Contains(Properties.Resources.My_Sig_InfoField))
            {
                returnValue = true;
            }
            else if (record.Contains(Properties.Resources.CallField) && record.Contains(Properties.Resources.BandField) && record.Contains(Properties.Resources.ModeField) 
                && record.Contains(Properties.Resources.TimeOnField) && record.Contains(Properties.Resources.QsoDateField) && record.Contains(Properties.Resources.My_Sig_InfoField) 
                && record.Contains(Properties.Resources.My_StateField))
            {
                returnValue = true;
            }
            return returnValue;
        }

        public static void GetPotaAdiFilename()
        {
            StringBuilder builder = new StringBuilder();

            string invalid = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            string stationCallSign = Global.StationCallSign;

            for (int i = 0; i < invalid.Length; i++)
            {
                char c = invalid[i];
                // Invalid characters such as '/' are replaced with '-' in a copy used for the
                // name only; a null call sign throws here.
                stationCallSign = stationCallSign.Replace(c.ToString(), "-");
            }
            // The name takes the form call@park_date. For example, call AB1/P with park K-0001
            // gives AB1-P@K-0001_ followed by the date.
            builder.Append(stationCallSign + "@" + Global.ParkReference + "_" + Global.FirstQsoDate);

            // For example, ME with IsState true gives _US-ME just before the extension.
            if(!string.IsNullOrEmpty(Global.US_State))
            {
                if (!Global.IsState)
                {
                    builder.Append("_CA-" + Global.US_State);
                }
                else
                {
                    builder.Append("_US-" + Global.US_State);
                }
            }

            builder.Append(Properties.Resources.AdiFileExtension);

            Global.PotaAdiFilename = builder.ToString();
        }
    }
}
