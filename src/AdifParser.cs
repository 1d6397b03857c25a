/*
 * Reads an ADI file into a temp file with one upper-cased record per line, then filters those
 * records down to a fixed set of fields. ParseAdiFile must run first because it sets
 * Global.TempFile, which GetCleanPotaLog reads back. IsValidField checks each kept field's length
 * against its data and ends the program on a field it cannot read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using POTA_ADI_File_Cleaner.Properties;

namespace POTA_ADI_File_Cleaner
{
    public class AdifParser
    {
        public static void ParseAdiFile(string adiFileName)
        {
            string adiRow = string.Empty;
            // A new temp file for each call; GetTempFileName creates it empty, so AppendText
            // starts with nothing.
            Global.TempFile = Path.GetTempFileName();
            // A file without the end-of-header tag has no header and starts with its first record.
            bool adiRecord = !File.ReadAllText(adiFileName).ToUpper().Contains(Resources.EndOfHeader);
            var qsoRecord = new StringBuilder();

            using (StreamWriter CleanedFile = File.AppendText(Global.TempFile))
            {
                using (var fileStream = new StreamReader(adiFileName))
                {
                    while (!fileStream.EndOfStream)
                    {
                        // All text, data included, is upper-cased, so the Resources tags matched
                        // against it must be upper case too.
                        adiRow = fileStream.ReadLine().ToUpper().Trim();

                        if (!string.IsNullOrEmpty(adiRow))
                        {
                            if (!adiRecord)
                            {
                                // Header lines are joined until the end-of-header tag appears;
                                // they are never written, so the header is dropped.
                                while (!adiRow.EndsWith(Resources.EndOfHeader))
                                {
                                    adiRow += fileStream.ReadLine().ToUpper().Trim();
                                }

                                qsoRecord.Clear();
                                adiRecord = true;
                                continue;
                            }

                            // Lines are gathered until one ends with the end-of-record tag, so a
                            // record may span any number of lines and ends only at a line ending
                            // with that tag.
                            while (!adiRow.EndsWith(Resources.EndOfRecord))
                            {
                                qsoRecord.AppendLine(adiRow);
                                adiRow = string.Empty;
                                adiRow += fileStream.ReadLine().ToUpper().Trim();
                            }

                            qsoRecord.AppendLine(adiRow);
                            adiRow = string.Empty;
                            // Each record is flattened to one line: carriage returns are dropped and
                            // line feeds become spaces, so the parts written on separate lines end
                            // up space separated for the later Split(' ') on Windows and Mono alike.
                            CleanedFile.WriteLine(qsoRecord.ToString().Replace("\r", "").Replace("\n", " "));
                            qsoRecord.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one string per temp-file line, holding only the parts that contain one of the
        /// listed names and pass IsValidField, in their original order. Unlisted parts are dropped,
        /// and a record with none left becomes an empty string.
        /// </summary>
        public static string[] GetCleanPotaLog()
        {
            string[] fields =
            {
                Resources.CallField, Resources.QsoDateField, Resources.TimeOnField, Resources.BandField, Resources.ModeField,
                Resources.SubModeField, Resources.Sig_InfoField, Resources.My_Sig_InfoField, Resources.Operator_CallField,
                Resources.Station_CallField, Resources.EndOfRecord
            };
            var validFields = new List<string>();
            var unsortedLog = File.ReadAllLines(Global.TempFile);
            var formatedQsoLog = new string[unsortedLog.Length];

            for (int i = 0; i < formatedQsoLog.Count(); i++)
            {
                var record = unsortedLog[i].Split(' ');

                foreach (var item in record)
                {
                    foreach (var f in fields)
                    {
                        // The break stops a part from being added twice when it contains more than
                        // one listed name.
                        if (item.Contains(f) && IsValidField(item))
                        {
                            validFields.Add(item);
                            break;
                        }
                    }
                }

                formatedQsoLog[i] = string.Join(" ", validFields);
                validFields.Clear();
            }

            return formatedQsoLog;
        }

        /// <summary>
        /// The single character after the colon is read as the length, and that many characters are
        /// taken from just past the bracket. For "&lt;CALL:5&gt;K1ABC" the colon is at 5 and the
        /// digit 5 is at 6, so data from 8 gives "K1ABC"; 5 equals 5, so the field is valid. The
        /// end-of-record tag is accepted without checks.
        /// </summary>
        private static bool IsValidField(string adiField)
        {
            try
            {
                if (adiField.Contains(Resources.EndOfRecord))
                {
                    return true;
                }

                int p = adiField.IndexOf(':');
                int length = Convert.ToInt16(adiField.Substring(p + 1, 1));
                int dataLength = adiField.Substring(p + 3, length).Length;

                if (length == dataLength)
                {
                    return true;
                }
            }

            catch (Exception)
            {
                // Any failure, such as a non-digit after the colon or data shorter than its stated
                // length, shows this message and ends the process with code 1.
                MessageBox.Show(
                    "Error in adi field. The character after the colon must be a number. This must be corrected before continuing to use this program. Please use ADIF Master to edit logs.",
                    @"Field Validation Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                Environment.Exit(1);
            }

            return false;
        }
    }
}
