/*
 * Turns a network detection result into display strings with units. The parameterless constructor
 * fills placeholder figures. The other divides the bandwidth by 1000 and adds "K", marks loss with
 * "%" and jitter and round trip with "ms", and gives out-of-order packets per mille.
 */
using System;
using WinXYSDK;

namespace GalvelioClient.ViewModel
{
    public class NetTestResult
    {
        public String setBandwidth { get; set; }
        public String lostRate { get; set; }
        public String jitter { get; set; }
        public String rtt { get; set; }
        public String missorder { get; set; }

        public NetTestResult()
        {
            setBandwidth = "1500";
            lostRate = "22";
            jitter = "33";
            rtt = "44";
            missorder = "55";
        }

        public NetTestResult(DetectResultDetailManaged detectResult)
        {
            setBandwidth = (detectResult.setBandwidth / 1000).ToString() + "K";
            lostRate = detectResult.lostRate.ToString() + "%";
            jitter = detectResult.jitter.ToString() + "ms";
            rtt = detectResult.rtt.ToString() + "ms";
            // Skips the division when no packets were counted, which would otherwise divide by
            // zero, and shows "0‰" instead. Example: missorder 3 with pktNum 1500 gives
            // 3*1000/1500 = 2, shown as "2‰".
            if (detectResult.pktNum != 0)
                missorder = (detectResult.missorder * 1000 / detectResult.pktNum).ToString() + "‰";
            else
                missorder = "0‰";
        }

        public String ToString()
        {
            return "NetTestResult: " 
                + ", setBandwidth: " + setBandwidth
                + ", lostRate: " + lostRate
                + ", jitter: " + jitter
                + ", rtt: " + rtt
                + ", missorder: " + missorder;
        }

    }
}
