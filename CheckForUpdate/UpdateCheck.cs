using System;
using System.Net;

/*
    * This code is able to connect to the host which checks for updates to the software.
    */

namespace CheckForUpdate
{
    public class UpdateCheck
    {
        //This is the function that will preform the update check.
        public bool CheckForUpdatesToSoftware(String appName, String version)
        {
            //UPDATE_SERVER points the check at another update server, such as one on this machine.
            String server = Environment.GetEnvironmentVariable("UPDATE_SERVER");
            //First we should check if there is internet connection;
            if (CheckForInternetConnection(server ?? "http://www.updates.example"))
            {
                String urlToUpdate = (server ?? "https://www.updates.example") + "/Software/checkVersion.php?a=" + appName + "&v=" + version;
                String updateAvailable;
                using (WebClient client = new WebClient())
                {
                    client.Credentials = new NetworkCredential("YOUR_USERNAME", "YOUR_PASSWORD");

                    // Unlike the reachability probe, this call has no try/catch, so a failed or
                    // refused request throws to the caller instead of returning false.
                    updateAvailable = client.DownloadString(urlToUpdate);
                }

                GC.Collect();

                // Any reply other than exactly "-1" counts as an update, including an empty body;
                // the comparison is case- and whitespace-sensitive, so a trailing newline means
                // true.
                if (updateAvailable == "-1")
                {
                    return false;
                }
                else
                    return true;                
            }
            else
            {   
                GC.Collect();
                return false;
            }
        }//end of check for updates
        
        //This function check the machine that the software is installed on can connect to remote update server.
        public bool CheckForInternetConnection(String address) {
            Console.WriteLine("Checking Internet...");
            try {
               
                using (var client = new WebClient())
                {                    
                    // Opening the stream is enough to prove the host answered; the body is never
                    // read.
                    using (var stream = client.OpenRead(address)) {
                        return true;
                    }
                }

                
            }
            catch (Exception) {
                // Any failure, including a bad address, is reported as no connection.
                return false;
            }
        }//end of check for internet connection.
    }
}
