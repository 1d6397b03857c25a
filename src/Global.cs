/*
 * Holds the application's shared state as static fields behind plain get/set properties, so every
 * part of the process reads and writes one copy. Call sign, park reference, earliest QSO date and
 * region values are set elsewhere and read by Methods.GetPotaAdiFilename to build the output file
 * name. No property checks, trims or resets its value.
 */
namespace POTA_ADI_File_Cleaner
{
    public static class Global
    {
        private static string _adiFilename;
        /// <summary>
        /// Set by Methods.GetPotaAdiFilename as a bare file name with its extension and no
        /// directory.
        /// </summary>
        private static string _potaAdiFilename;
        /// <summary>
        /// Earliest QSO date found, as the 8 characters cut from a record. It is null until
        /// Methods.SetFirstQsoDate runs, after which that method only lowers it, so it must be
        /// cleared before a new log is scanned.
        /// </summary>
        private static string _firstQsoDate;
        /// <summary>
        /// Must be non-null before Methods.GetPotaAdiFilename runs; only a character-replaced copy
        /// is used in the file name, and this value is left as it is.
        /// </summary>
        private static string _stationCallSign;
        private static string _operatorCallSign;
        private static string _parkReference;
        /// <summary>
        /// Region code placed after the "_US-" or "_CA-" part of the output name; null or empty
        /// adds no region part at all.
        /// </summary>
        private static string _state;
        /// <summary>
        /// Chooses the region prefix: true gives "_US-" and false gives "_CA-". It has no effect
        /// when _state is empty.
        /// </summary>
        private static bool _isState;
        private static string _tempFile;
        private static string _saveDirectory;
        private static int _totalQsoCount;
        private static bool _overWritePotaReference;
        private static bool _overWriteStationCallSign;
        private static bool _overWriteOperatorCallSign;

        public static bool OverWriteStationCallSign
        {
            get { return _overWriteStationCallSign; }
            set { _overWriteStationCallSign = value; }
        }

        public static bool OverWriteOperatorCallSign
        {
            get { return _overWriteOperatorCallSign; }
            set { _overWriteOperatorCallSign = value; }
        }

        public static bool OverWritePotaReference
        {
            get { return _overWritePotaReference; }
            set { _overWritePotaReference = value; }
        }

        public static string SaveDirectory
        {
            get { return _saveDirectory; }
            set { _saveDirectory = value; }
        }

        public static string InputAdiFilename
        {
            get { return _adiFilename; }
            set { _adiFilename = value; }
        }

        public static string FirstQsoDate
        {
            get { return _firstQsoDate; }
            set { _firstQsoDate = value; }
        }

        public static string StationCallSign
        {
            get { return _stationCallSign; }
            set { _stationCallSign = value; }
        }

        public static string OperatorCallSign 
        {
            get { return _operatorCallSign; }
            set { _operatorCallSign = value; }
        }

        public static string ParkReference
        {
            get { return _parkReference; }
            set { _parkReference = value; }
        }

        public static string US_State
        {
            get { return _state; }
            set { _state = value; }
        }

        public static string TempFile
        {
            get { return _tempFile; }
            set { _tempFile = value; }
        }

        public static int TotalQsoCount
        {
            get { return _totalQsoCount; }
            set { _totalQsoCount = value; }
        }

        public static string PotaAdiFilename
        {
            get { return _potaAdiFilename; }
            set { _potaAdiFilename = value; }
        }

        public static bool IsState
        {
            get { return _isState; }
            set { _isState = value; }
        }
    }
}
