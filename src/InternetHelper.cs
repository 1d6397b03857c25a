/*
 * Tests network reachability by sending one ping with a three-second timeout.
 */
using System.Net.NetworkInformation;

namespace POTA_ADI_File_Cleaner
{
    public class InternetHelper
    {
        /// <summary>
        /// Returns true only for a Success reply. Any exception is swallowed and yields false, and
        /// the Ping is disposed either way.
        /// </summary>
        private static bool IsConnectedToInternet()
        {
            const string PingHost = "http://www.google.com";

            Ping pinger = new Ping();

            try
            {
                PingReply reply = pinger.Send(PingHost, 3000); // Timeout 3 seconds
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch { }
            finally
            {
                pinger.Dispose();
            }
            return false;
        }

        public static void GetPotaReferenceList()
        {
            
        }
    }
}
