/*
 * Runs the log processing in AdiHelperMethods and the file naming in Methods against small ADIF
 * logs written to a fresh temporary folder. The constructor creates that folder and resets the
 * overwrite flags and operator call sign, because Global is static and an earlier test may have
 * changed them. Dispose deletes the folder and everything written into it. WritePotaFile fills the
 * other Global inputs, calls GetPotaLogFile and reads back the file named in
 * Global.PotaAdiFilename, leaving state that GetFullAdiFile can then use.
 */
using System;
using System.IO;
using Xunit;

namespace POTA_ADI_File_Cleaner.Tests
{
    /// <summary>
    /// Runs AdiHelperMethods on a small log, with Global set the way frmMain.GetNewAdiFiles sets it.
    /// </summary>
    [Collection("Global")]
    public class ProcessingTests : IDisposable
    {
        /// <summary>
        /// A random name gives each test instance its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ProcessingTests()
        {
            Directory.CreateDirectory(folder);
            Global.OverWritePotaReference = false;
            Global.OverWriteStationCallSign = false;
            Global.OverWriteOperatorCallSign = false;
            Global.OperatorCallSign = string.Empty;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The default header carries an ADIF version and &lt;EOH&gt;; passing string.Empty gives a
        /// log with no header.
        /// </summary>
        private string[] WritePotaFile(string log, string stationCallSign, string header = "Test log <ADIF_VER:5>3.1.4 <EOH>\n")
        {
            File.WriteAllText(Path.Combine(folder, "log.adi"), header + log);
            // These are cleared so the date and name checked afterwards come from this run, not
            // from an earlier call.
            Global.FirstQsoDate = string.Empty;
            Global.PotaAdiFilename = string.Empty;
            Global.InputAdiFilename = Path.Combine(folder, "log.adi");
            Global.ParkReference = "K-0001";
            Global.StationCallSign = stationCallSign;
            Global.US_State = "MA";
            Global.IsState = true;
            Global.SaveDirectory = folder;
            AdiHelperMethods.GetPotaLogFile();
            // The output is opened by the name GetPotaLogFile stored, so a wrong name fails here.
            return File.ReadAllLines(Path.Combine(folder, Global.PotaAdiFilename));
        }

        [Fact]
        public void PotaFile_KeepsPotaFieldsAddsActivatorFieldsAndIsNamedFromFirstDate()
        {
            var lines = WritePotaFile(
                "<call:4>W1AW <qso_date:8>20240315 <time_on:4>1415 <band:3>20m <mode:3>SSB <rst_sent:2>59 <sig_info:6>K-1234 <EOR>\n" +
                "<call:5>K2ABC <qso_date:8>20240314 <time_on:4>1500 <band:3>40m <mode:2>CW <EOR>\n", "K1ABC");

            // The date is 20240314 from the second record, the earlier of the two, not from the
            // first record; "US-MA" follows from IsState true and state MA.
            Assert.Equal("K1ABC@K-0001_20240314_US-MA.adi", Global.PotaAdiFilename);
            Assert.Equal(2, Global.TotalQsoCount);
            // The expected line shows tags and values upper-cased (20m becomes 20M), SIG POTA
            // added before the log's SIG_INFO, RST_SENT left out, and STATION_CALLSIGN, MY_SIG,
            // MY_SIG_INFO and MY_STATE appended before <EOR>.
            Assert.Contains("<CALL:4>W1AW <QSO_DATE:8>20240315 <TIME_ON:4>1415 <BAND:3>20M <MODE:3>SSB <SIG:4>POTA <SIG_INFO:6>K-1234 " +
                            "<STATION_CALLSIGN:5>K1ABC <MY_SIG:4>POTA <MY_SIG_INFO:6>K-0001 <MY_STATE:2>MA <EOR>", lines);
            Assert.DoesNotContain(lines, line => line.Contains("RST_SENT"));
        }

        [Fact]
        public void PotaFile_ReadsRecordWithFieldsOnSeparateLinesWithOrWithoutHeader()
        {
            // Every field sits on its own line, so the record must be joined into one output line.
            const string log = "<call:5>K2ABC\n<qso_date:8>20240314\n<time_on:4>1500\n<band:3>40m\n<mode:2>CW\n<EOR>\n";
            const string record = "<CALL:5>K2ABC <QSO_DATE:8>20240314 <TIME_ON:4>1500 <BAND:3>40M <MODE:2>CW " +
                                  "<STATION_CALLSIGN:5>K1ABC <MY_SIG:4>POTA <MY_SIG_INFO:6>K-0001 <MY_STATE:2>MA <EOR>";

            Assert.Contains(record, WritePotaFile(log, "K1ABC"));
            // The same log with no header must give the same record.
            Assert.Contains(record, WritePotaFile(log, "K1ABC", string.Empty));
        }

        [Fact]
        public void FullFile_KeepsEveryFieldAndTheCallSignAsEntered()
        {
            var lines = WritePotaFile("<call:4>W1AW <qso_date:8>20240315 <time_on:4>1415 <band:3>20m <mode:3>SSB <rst_sent:2>59 <my_state:2>CT <EOR>\n", "K1ABC/P");
            // With no state set, as for a park outside the US and Canada, the log's own MY_STATE stays.
            Global.US_State = string.Empty;
            // This uses the Global state left by WritePotaFile; the file it writes is named
            // "Full-" plus that name.
            AdiHelperMethods.GetFullAdiFile();
            var fullFile = File.ReadAllText(Path.Combine(folder, "Full-K1ABC-P@K-0001_20240315_US-MA.adi"));

            // The slash in K1ABC/P becomes a dash in the name, and the name still ends in US-MA
            // although US_State was just cleared.
            Assert.Equal("K1ABC-P@K-0001_20240315_US-MA.adi", Global.PotaAdiFilename);
            Assert.Contains(lines, line => line.Contains("<STATION_CALLSIGN:7>K1ABC/P "));
            Assert.Contains("<RST_SENT:2>59", fullFile);
            Assert.Contains("<STATION_CALLSIGN:7>K1ABC/P ", fullFile);
            // The log's own CT value stays in the full file.
            Assert.Contains("<MY_STATE:2>CT ", fullFile);
        }

        [Fact]
        public void ForceOverwriteFlags_ReplaceExistingFieldsOnlyWhenSet()
        {
            const string log = "<call:4>W1AW <qso_date:8>20240315 <time_on:4>1415 <band:3>20m <mode:3>SSB " +
                               "<station_callsign:5>W9OLD <operator:5>W9OPR <my_sig_info:13>K-9999,K-9998 <EOR>\n";
            Global.OperatorCallSign = "N2XYZ";

            // With all flags false the log's station call, operator and two-park MY_SIG_INFO stay;
            // the second run with all three set replaces them with Global values, N2XYZ from above
            // among them.
            var kept = string.Join("\n", WritePotaFile(log, "K1ABC"));
            Global.OverWriteStationCallSign = true;
            Global.OverWriteOperatorCallSign = true;
            Global.OverWritePotaReference = true;
            var replaced = string.Join("\n", WritePotaFile(log, "K1ABC"));

            Assert.Contains("<STATION_CALLSIGN:5>W9OLD <OPERATOR:5>W9OPR <MY_SIG:4>POTA <MY_SIG_INFO:13>K-9999,K-9998 ", kept);
            Assert.Contains("<STATION_CALLSIGN:5>K1ABC <OPERATOR:5>N2XYZ <MY_SIG:4>POTA <MY_SIG_INFO:6>K-0001 ", replaced);
        }

        [Theory]
        [InlineData("ON", false, "K1ABC@VE-0001_20240315_CA-ON.adi")]
        [InlineData("", true, "K1ABC@VE-0001_20240315.adi")]
        public void FileName_TakesCountryFromIsStateAndNoSuffixWithoutState(string state, bool isState, string expected)
        {
            Global.StationCallSign = "K1ABC";
            Global.ParkReference = "VE-0001";
            Global.FirstQsoDate = "20240315";
            Global.US_State = state;
            Global.IsState = isState;

            Methods.GetPotaAdiFilename();

            Assert.Equal(expected, Global.PotaAdiFilename);
        }
    }
}
