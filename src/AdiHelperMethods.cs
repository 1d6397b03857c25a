/*
 * Turns an ADI log into a POTA upload file and a fuller companion file. GetPotaLogFile has
 * AdifParser flatten the input into Global.TempFile, one record per line, keeps the listed fields,
 * adds or rewrites the station, operator, MY_SIG, MY_SIG_INFO and MY_STATE fields through
 * AppendPotaFields, orders the fields with SortQsoRecord and moves the result into the save
 * directory. GetFullAdiFile reads the same temp file again, so it depends on GetPotaLogFile having
 * run first. Both write to a temp file and move it into place only when it is complete.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using POTA_ADI_File_Cleaner.Properties;

namespace POTA_ADI_File_Cleaner
{
    class AdiHelperMethods
    {
        /// <summary>
        /// Builds the POTA file from the header in Resources followed by each cleaned record with
        /// its POTA fields added and sorted. The output name comes from Global.PotaAdiFilename
        /// after Methods.GetPotaAdiFilename is called, and the Desktop is used when no save
        /// directory is set.
        /// </summary>
        public static void GetPotaLogFile()
        {
            string tempFileName = Path.GetTempFileName();
            // Must run before GetCleanPotaLog, which reads the Global.TempFile this call creates
            // and fills.
            AdifParser.ParseAdiFile(Global.InputAdiFilename);

            using (StreamWriter adiFile = new StreamWriter(tempFileName))
            {
                adiFile.WriteLine(Resources.AdifHeader);
                adiFile.WriteLine(Resources.EndOfHeader + Environment.NewLine);

                string[] potaLog = AdifParser.GetCleanPotaLog();
                Methods.SetFirstQsoDate(potaLog);
                Global.TotalQsoCount = potaLog.Count();

                foreach (var record in potaLog)
                {
                    // Fields are added before sorting so the added ones also take their place in
                    // the fixed order.
                    var potaQsoRecord = AppendPotaFields(record);
                    adiFile.WriteLine(SortQsoRecord(potaQsoRecord));
                }
            }

            Methods.GetPotaAdiFilename();

            if (string.IsNullOrEmpty(Global.SaveDirectory))
            {
                Global.SaveDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            // File.Move fails when the target exists, so an earlier file of the same name is
            // removed and in effect overwritten.
            if (File.Exists(Path.Combine(Global.SaveDirectory, Global.PotaAdiFilename)))
            {
                File.Delete(Path.Combine(Global.SaveDirectory, Global.PotaAdiFilename));
            }

            File.Move(tempFileName, Path.Combine(Global.SaveDirectory, Global.PotaAdiFilename));

            if (File.Exists(tempFileName))
            {
                File.Delete(tempFileName);
            }
        }

        /// <summary>
        /// Writes every flattened record with all of its fields to "Full-" plus the POTA file name
        /// in the save directory. Global.TempFile, Global.PotaAdiFilename and Global.SaveDirectory
        /// are used as GetPotaLogFile left them, so that method must run first. Records skip
        /// GetCleanPotaLog and SortQsoRecord and keep their input order.
        /// </summary>
        public static void GetFullAdiFile()
        {
            string tempFileName = Path.GetTempFileName();
            string fullLogFilename = string.Empty;

            using (StreamWriter fullLogFile = new StreamWriter(tempFileName))
            {
                fullLogFile.WriteLine(Resources.AdifHeader);
                fullLogFile.WriteLine(Resources.EndOfHeader + Environment.NewLine);

                var cleanedFile = File.ReadAllLines(Global.TempFile);

                foreach (var line in cleanedFile)
                {
                    fullLogFile.WriteLine(AppendPotaFields(line));
                }
            }

            fullLogFilename = "Full-" + Global.PotaAdiFilename;
            fullLogFilename = Path.Combine(Global.SaveDirectory, fullLogFilename);

            if (File.Exists(fullLogFilename))
            {
                File.Delete(fullLogFilename);
            }

            File.Move(tempFileName, fullLogFilename);
            File.Delete(tempFileName);
        }

        /// <summary>
        /// Returns the record with POTA fields added or rewritten. Each test is made on the
        /// unchanged qsoRecord, not the builder, so a field appended earlier never changes a later
        /// test. Appended fields carry a trailing space to separate them from what follows, while
        /// replacements keep the spacing already around the old field.
        /// </summary>
        private static string AppendPotaFields(string qsoRecord)
        {
            var adiPotaFields = new StringBuilder(qsoRecord);
            // Taken out so appended fields land before it; it is appended again once all fields
            // are in.
            adiPotaFields.Replace(Resources.EndOfRecord, string.Empty);

            // An existing station call is rewritten only when overwriting is enabled, and a
            // missing one is always added; the length written is the character count of the call.
            if (qsoRecord.Contains(Resources.Station_CallField) && Global.OverWriteStationCallSign == true)
            {
                adiPotaFields.Replace(GetFieldSubstring(qsoRecord, Resources.Station_CallField), Resources.Station_CallField + Global.StationCallSign.Length + Resources.CloseAngleBracket + Global.StationCallSign);
            }
            else if (!qsoRecord.Contains(Resources.Station_CallField))
            {
                adiPotaFields.Append(Resources.Station_CallField + Global.StationCallSign.Length + Resources.CloseAngleBracket + Global.StationCallSign + " ");
            }

            // Same rule as the station call, except that a missing operator field is added only
            // when an operator call is set.
            if (qsoRecord.Contains(Resources.Operator_CallField) && Global.OverWriteOperatorCallSign == true)
            {
                adiPotaFields.Replace(GetFieldSubstring(qsoRecord, Resources.Operator_CallField), Resources.Operator_CallField + Global.OperatorCallSign.Length + Resources.CloseAngleBracket + Global.OperatorCallSign);
            }
            else if (!qsoRecord.Contains(Resources.Operator_CallField) && !string.IsNullOrEmpty(Global.OperatorCallSign))
            {
                adiPotaFields.Append(Resources.Operator_CallField + Global.OperatorCallSign.Length + Resources.CloseAngleBracket + Global.OperatorCallSign + " ");
            }

            // A missing MY_SIG gets the fixed POTA one; an existing one is swapped for it when its
            // whole field text differs from the park reference.
            if (qsoRecord.Contains(Resources.My_SigField) && !GetFieldSubstring(qsoRecord, Resources.My_SigField).Equals(Global.ParkReference))
            {
                adiPotaFields.Replace(GetFieldSubstring(qsoRecord, Resources.My_SigField), Resources.PotaMy_SigField + " ");
            }
            else if (!qsoRecord.Contains(Resources.My_SigField))
            {
                adiPotaFields.Append(Resources.PotaMy_SigField + " ");
            }

            if (qsoRecord.Contains(Resources.My_Sig_InfoField) && Global.OverWritePotaReference == true)
            {
                adiPotaFields.Replace(GetFieldSubstring(qsoRecord, Resources.My_Sig_InfoField), Resources.My_Sig_InfoField + Global.ParkReference.Length + Resources.CloseAngleBracket + Global.ParkReference);
            }
            else if (!qsoRecord.Contains(Resources.My_Sig_InfoField))
            {
                adiPotaFields.Append(Resources.My_Sig_InfoField + Global.ParkReference.Length + Resources.CloseAngleBracket + Global.ParkReference + " ");
            }

            // The state is written only when one is set: it replaces the record's MY_STATE or is
            // added where the record has none, and with no state set the record's own is kept.
            if (qsoRecord.Contains(Resources.My_StateField) && !string.IsNullOrEmpty(Global.US_State))
            {
                adiPotaFields.Replace(GetFieldSubstring(qsoRecord, Resources.My_StateField), Resources.My_StateField + Global.US_State.Length + Resources.CloseAngleBracket + Global.US_State);
            }
            else if (!string.IsNullOrEmpty(Global.US_State))
            {
                adiPotaFields.Append(Resources.My_StateField + Global.US_State.Length + Resources.CloseAngleBracket + Global.US_State + " ");
            }

            adiPotaFields.Append(Resources.EndOfRecord);
            return adiPotaFields.ToString();
        }

        /// <summary>
        /// Returns the whole first occurrence of a field: name, length digits, bracket and data.
        /// Callers only call it after Contains has found the name, so IndexOf does not return -1
        /// here; a non-numeric length makes Convert.ToUInt16 throw.
        /// </summary>
        private static string GetFieldSubstring(string qsoRecord, string adifFieldName)
        {
            var adifFieldIndex = qsoRecord.IndexOf(adifFieldName);
            // Every digit of the length up to the closing bracket is read, and the extra 1 covers
            // that bracket: "<OPERATOR:5>K1ABC" gives 5 + 10 + 1 + 1 = 17 characters.
            var lengthText = qsoRecord.Substring(adifFieldIndex + adifFieldName.Length, qsoRecord.IndexOf(Resources.CloseAngleBracket, adifFieldIndex) - adifFieldIndex - adifFieldName.Length);
            var substringLength = Convert.ToUInt16(lengthText) + adifFieldName.Length + lengthText.Length + 1;

            return qsoRecord.Substring(adifFieldIndex, substringLength);
        }

        /// <summary>
        /// Rebuilds the record from its space-separated parts in fixed slots: CallField,
        /// QsoDateField, TimeOnField, BandField, ModeField, SubModeField, Sig_InfoField,
        /// Station_CallField, Operator_CallField, My_SigField, My_Sig_InfoField, My_StateField,
        /// then EndOfRecord. Parts matching no name are dropped, a later match overwrites an
        /// earlier one in the same slot, and matching is by substring.
        /// </summary>
        private static string SortQsoRecord(string qsoRecord)
        {
            string[] sortedQsoRecord = new string[14];
            var adifFields = qsoRecord.Split(' ');

            foreach (var item in adifFields)
            {
                if (item.Contains(Resources.CallField))
                {
                    sortedQsoRecord[0] = item;
                }

                if (item.Contains(Resources.QsoDateField))
                {
                    sortedQsoRecord[1] = item;
                }

                if (item.Contains(Resources.TimeOnField))
                {
                    sortedQsoRecord[2] = item;
                }

                if (item.Contains(Resources.BandField))
                {
                    sortedQsoRecord[3] = item;
                }

                if (item.Contains(Resources.ModeField))
                {
                    sortedQsoRecord[4] = item;
                }

                if (item.Contains(Resources.SubModeField))
                {
                    sortedQsoRecord[5] = item;
                }

                // Parts holding MY_ are kept out of this slot, leaving MY_SIG_INFO to slot 10, and
                // the fixed PotaSigField is placed in front of the SIG_INFO part.
                if (item.Contains(Resources.Sig_InfoField) && !item.Contains("MY_"))
                {
                    sortedQsoRecord[6] = Resources.PotaSigField + " " + item;
                }

                if (item.Contains(Resources.Station_CallField))
                {
                    sortedQsoRecord[7] = item;
                }

                if (item.Contains(Resources.Operator_CallField))
                    sortedQsoRecord[8] = item;

                if (item.Contains(Resources.My_SigField))
                {
                    sortedQsoRecord[9] = item;
                }

                if (item.Contains(Resources.My_Sig_InfoField))
                {
                    sortedQsoRecord[10] = item;
                }

                if (item.Contains(Resources.My_StateField))
                {
                    sortedQsoRecord[11] = item;
                }

                if (item.Contains(Resources.EndOfRecord))
                {
                    sortedQsoRecord[12] = item;
                }
            }

            // Empty slots, including the unused fourteenth, are removed so missing fields leave no
            // double spaces.
            sortedQsoRecord = sortedQsoRecord.Where(item => item != null).ToArray();
            return string.Join(" ", sortedQsoRecord);
        }
    }
}
