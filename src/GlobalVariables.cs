/*
 * Declares two shared static lookup arrays: the ADIF field tags that make up a POTA record, read
 * from the resource strings, and the amateur band names.
 */
namespace POTA_ADI_File_Cleaner
{
    public class GlobalVariables
    {
        /// <summary>
        /// Tags are read from resources, so editing a resource changes the tag wherever this array
        /// is used. The list closes with the end-of-record marker.
        /// </summary>
        public static string[] potaFields = { Properties.Resources.CallField, 
                                              Properties.Resources.QsoDateField, 
                                              Properties.Resources.TimeOnField, 
                                              Properties.Resources.BandField, 
                                              Properties.Resources.ModeField,
                                              Properties.Resources.SubModeField,
                                              Properties.Resources.SigField, 
                                              Properties.Resources.Sig_InfoField,
                                              Properties.Resources.My_Sig_InfoField, 
                                              Properties.Resources.My_StateField, 
                                              Properties.Resources.Operator_CallField,
                                              Properties.Resources.Station_CallField,
                                              Properties.Resources.EndOfRecord
                                            };

        /// <summary>
        /// Band names run from longest to shortest wavelength, metres then centimetres then
        /// millimetres, all in upper case.
        /// </summary>
        public static string[] frequencyBands = { "160M", "80M", "60M", "40M", "30M", "20M", "17M", "15M", "12M", "10M", "6M",
                                                  "4M", "2M", "1.25M", "70CM", "33CM", "23CM", "13CM", "9CM", "6CM", "3CM", "1.25CM",
                                                  "6MM", "4MM", "2.5MM", "2MM", "1MM"
                                                 };

        
    }


}
