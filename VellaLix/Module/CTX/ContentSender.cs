/*
 * Runs a background loop that captures the screen through CaptureManager, posts each frame's
 * changed tiles over HTTP, and paces itself between captures. start builds the upload URL and
 * launches one worker thread; shutdown clears the running flag and waits for that thread. Each
 * iteration times the post and the whole cycle, feeds both into smoothed rates, and lets
 * nextDuration pick the sleep. A failed post resets the capture cache so that the following frame
 * carries every tile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using VellaLix.Utils.Common;
using System.IO;
using log4net;
using VellaLix.Module.ContentMgr;

namespace VellaLix.Module.CTX
{
    //协议:http post方式传输，增量传输
    public class ContentSender
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ContentSender).Name);
        /// <summary>
        /// Base pacing interval in milliseconds; calBitrate also uses it to turn bytes per
        /// millisecond into bytes per second.
        /// </summary>
        private const long DURATION = 1000L; //1000

        /// <summary>
        /// Reference rate for the thresholds in nextDuration, which are compared against
        /// byte-per-second values from calBitrate.
        /// </summary>
        private const long MAX_BITRATE = 262144;

        private const string URL_FORMAT = "{0}/content_server/v1/putcontent?res_id={1}&platform=win";
        private const string PATH_QUERY_FORMAT = "/content_server/v1/putcontent?res_id={0}&platform=win";

        /// <summary>
        /// A post that takes longer than this many milliseconds is logged and reported through the
        /// callbacks.
        /// </summary>
        private const long WARNING_DELAY = 10000;

        private Thread workerThread;
        private CaptureManager captureMgr;
        /// <summary>
        /// Volatile so the worker thread sees the write made by shutdown without locking.
        /// </summary>
        private volatile bool running;
        private IContentSenderCallbacks mCallbacks;

        /// <summary>
        /// A zero width or height makes ScreenCapture grab the full primary screen.
        /// </summary>
        private System.Drawing.Rectangle mSelScreenRect = new System.Drawing.Rectangle(0, 0, 0, 0);

        public ContentSender(IContentSenderCallbacks callbacks)
        {
            captureMgr = new CaptureManager();
            running = false;
            mCallbacks = callbacks;
        }

        /// <summary>
        /// userId must not be null; an empty string leaves out the user_id parameter. A call made
        /// while the worker is running is ignored, along with its new URL and key.
        /// </summary>
        public void start(string url, string resourceId, string key, string userId)
        {
            string completeUrl = string.Format(URL_FORMAT, url, resourceId, userId);
            string pathAndQuery = string.Format(PATH_QUERY_FORMAT, resourceId, userId);
            if (userId.Length != 0)
            {
                completeUrl = completeUrl + "&user_id=" + userId;
                pathAndQuery = pathAndQuery + "&user_id=" + userId;
            }

            if (!running)
            {
                running = true;
                workerThread = new Thread(() =>
                {
                    this.run(completeUrl, pathAndQuery, key);
                });
                workerThread.Start();
            }
        }

        /// <summary>
        /// Blocks until the current iteration ends, which can include a post in progress and a
        /// sleep of up to one second.
        /// </summary>
        public void shutdown()
        {
            running = false;
            if (workerThread != null)
            {
                workerThread.Join();
                workerThread = null;
            }
        }

        public void setSelectScreenRect(System.Drawing.Rectangle rect)
        {
            this.mSelScreenRect = rect;
        }

        private void run(string url, string pathAndQuery, string key)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            long counter = 0;
            long sendSize = 0;
            long totalSize = 0;
            long failCounter = 0, failSize = 0, emptyCounter = 0;
            long lastSendRecordTime = sw.ElapsedMilliseconds;
            long averageBitrate = 0, realBandWidth = 0;
            long lastSendTime = sw.ElapsedMilliseconds;

            // running is also checked after each capture and post, so a shutdown does not wait for
            // one more sleep.
            while (this.running)
            {
                try
                {
                    long before = sw.ElapsedMilliseconds;
                    Dictionary<String, MemoryStream> content = captureMgr.CaptureScreen(mSelScreenRect);

                    totalSize = 0;
                    if (content != null)
                    {
                        foreach (KeyValuePair<string, MemoryStream> kv in content)
                        {
                            totalSize += kv.Value.Length;
                        }
                    
                        long postStart = sw.ElapsedMilliseconds;
                        bool ret = HttpConnector.HttpPostData(url, pathAndQuery, 10000, content, key);

                        long last = sw.ElapsedMilliseconds;
                        if (!ret)
                        {
                            log.Warn("fail to send content");
                            // The unsent tiles are already in the capture cache, so resetting it
                            // makes the next frame a full one.
                            this.captureMgr.reset();
                            failCounter++;
                            failSize += totalSize;
                        }
                        else
                        {
                            counter++;
                            sendSize += totalSize;
                            // Only successful posts update realBandWidth, measured over the post
                            // alone.
                            realBandWidth = calBitrate(realBandWidth, totalSize, last, postStart);
                        }

                        if (last - postStart > WARNING_DELAY)
                        {
                            log.Warn("content send large delay " + (last - postStart));
                            mCallbacks.onContentSendLargeDelayDetected(last - postStart);
                        }

                        // The streams from CaptureScreen belong to this loop and are closed after
                        // every post, whether it succeeded or not.
                        foreach (KeyValuePair<string, MemoryStream> kv in content)
                        {
                            kv.Value.Close();
                        }
                        content.Clear();
                    }
                    else
                    {
                        emptyCounter++;
                    }
                

                    if (!this.running)
                    {
                        break;
                    }

                    long now = sw.ElapsedMilliseconds;
                    // averageBitrate covers the whole cycle since the previous iteration, so empty
                    // frames with totalSize 0 pull it down.
                    averageBitrate = calBitrate(averageBitrate, totalSize, now, lastSendTime);
                    lastSendTime = now;

                    // Once a minute the counters are logged and zeroed. Sizes are in bytes, so
                    // multiplying by 8000 and dividing by milliseconds gives bits per second:
                    // 7500000 bytes over 60000 ms gives 1000000.
                    if (now - lastSendRecordTime > 60000)
                    {
                        long duration = now - lastSendRecordTime;
                        lastSendRecordTime = now;

                        long captureBitrate = (sendSize + failSize) * 8000 / duration;
                        long bitrate = (sendSize) * 8000 / duration;
                        log.Info("statistic send out count " + counter + " empty frame count " + emptyCounter
                            + " send count size " + sendSize + " fail count " + failCounter + " fail size " + failSize);
                        log.Info("statistic capture bitrate " + captureBitrate + " send bitrate " + bitrate);
                        log.Info("statistic realBandWidth " + realBandWidth + " averageBitrate " + averageBitrate);
                        counter = 0;
                        sendSize = 0;
                        failCounter = 0;
                        failSize = 0;
                        emptyCounter = 0;
                    }

                    int sleepTime = nextDuration(before, now, averageBitrate, realBandWidth);
                    if (sleepTime > 0)
                    {
                        try
                        {
                            Thread.Sleep(sleepTime);
                        }
                        catch (ThreadInterruptedException) { }
                    }
                }
                catch (Exception e)
                {
                    // Any exception ends only the current iteration; the loop carries on while
                    // running is set.
                    log.Warn("content send failed "+e.Message);
                }
            }

            sw.Stop();
        }

        /// <summary>
        /// Exponential moving average in bytes per second, weighting the previous value at nine
        /// tenths. Example: previous 100000 and 50000 bytes in 250 ms give a sample of 200000, and
        /// (900000 + 200000) / 10 = 110000. A zero or negative interval returns -1 instead.
        /// </summary>
        private long calBitrate(long preBitrate, long size, long now, long lastSentTime)
        {
            long delay = now - lastSentTime;
            if (delay > 0)
            {
                long bitrate = size * DURATION / delay;
                return (preBitrate * 9 + bitrate) / 10;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Picks a target interval from the cycle rate, lengthens it from the post rate, and
        /// returns what is left of it. With MAX_BITRATE 262144, the cut-offs are 131072 and 174762
        /// for bitrate, and 65536 and 131072 for realBandWidth. A value of zero or below fails the
        /// first test of each pair and lands in the second.
        /// </summary>
        private int nextDuration(long before, long after, long bitrate, long realBandWidth)
        {
            long duration = DURATION;
            if (bitrate > 0 && bitrate < MAX_BITRATE / 2)
            {
                duration = 333;
            }
            else if (bitrate < MAX_BITRATE * 2 / 3)
            {
                duration = 500;
            }

            // Example: bitrate 100000 picks 333, and realBandWidth 0, with no successful post yet,
            // raises it to 500; with 120 ms already spent, 380 is returned.
            if (realBandWidth > 0 && realBandWidth < MAX_BITRATE / 4)
            {
                duration = DURATION;
            }
            else if (realBandWidth < MAX_BITRATE / 2)
            {
                if (duration < 500)
                {
                    duration = 500;
                }
            }

            long nextDuration = after - before;
            if (nextDuration < 0)
            {
                nextDuration = 0;
            }
            // A cycle that already took longer than the interval gets no sleep.
            if (nextDuration > duration)
            {
                nextDuration = 0;
            }
            else
            {
                nextDuration = duration - nextDuration;
            }

            if (nextDuration > duration)
            {
                nextDuration = duration;
            }

            return (int)nextDuration;
        }
    }
}
