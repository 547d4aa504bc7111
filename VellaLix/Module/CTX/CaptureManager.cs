/*
 * Turns a screen capture into an incremental frame by cutting it into a 4 by 4 grid of tiles. Each
 * tile is compared byte for byte with the copy kept from the previous frame, and only changed
 * tiles are JPEG-encoded. CaptureScreen drives each pass: it grabs the screen, rebuilds the grid
 * whenever the captured size changes, and runs mergeSlices to fill mJpgStreams. It then builds the
 * JSON metadata and the returned file set. The tile cache in lastSliceData lasts across calls, so
 * reset must follow any frame whose tiles were not delivered; this forces the next frame to be
 * sent in full.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.IO;

using VellaLix.Module.CTX;
using VellaLix.Utils.Common;

using System.Runtime.Serialization;

using log4net;
using System.Windows.Media;

namespace VellaLix.Module.CTX
{
    class CaptureManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CaptureManager).Name);
        
        /// <summary>
        /// Instance returned by GetInstance, created on the first call.
        /// </summary>
        private static CaptureManager gCaptureManager = null;

        /// <summary>
        /// Grid size; init copies these into row and column, and a tile's index is its row times
        /// DEFAULT_COLUMN plus its column, giving indices 0 to 15.
        /// </summary>
        private const int DEFAULT_ROW = 4;
        private const int DEFAULT_COLUMN = 4;

        /// <summary>
        /// Quality handed to JpegBitmapEncoder.QualityLevel for every tile.
        /// </summary>
        private const int DEFAULT_JPEG_QUALITY = 50;

        private const string CONTENT_TYPE = "frames";

        /// <summary>
        /// Key under which constructFiles stores the serialized Metadata in the returned file set.
        /// </summary>
        private const string DEFAULT_METADATA_FILENAME = "metadata.txt";

        /// <summary>存储上一帧分割的图片</summary>
        private List<byte[]> lastSliceData = new List<byte[]>();

        /// <summary>
        /// Scratch buffers that each tile of the new frame is copied into before comparison. A
        /// changed tile's buffer is swapped with the one in lastSliceData, so buffers are reused
        /// rather than reallocated every frame.
        /// </summary>
        private List<byte[]> currentSliceData = new List<byte[]>();

        /// <summary>上次分割图片的宽度</summary>
        private int lastWidth;
        /// <summary>上次分割图片的高度</summary>
        private int lastHeight;

        /// <summary>单个图片的宽度</summary>
        private int sliceWidth;
        /// <summary>单个图片的高度</summary>
        private int sliceHeight;

        /// <summary>竖直方向分割图片的数量</summary>
        private int row;
        /// <summary>水平方向分割图片的数量</summary>
        private int column;

        /// <summary>
        /// Sequence number written into ContentMetadata; it advances only for frames with at least
        /// one changed tile, and recover steps it back.
        /// </summary>
        private long gSeqNumber = 0;

        private Metadata metadata;
        /// <summary>
        /// Encoded JPEG of each changed tile of the current frame, keyed by tile index; mergeSlices
        /// fills it and constructFiles hands it over.
        /// </summary>
        private Dictionary<int, MemoryStream> mJpgStreams;

        public CaptureManager()
        {
            // The metadata object and its type are set once; only its content is replaced per
            // frame.
            metadata = new Metadata();
            metadata.type = CaptureManager.CONTENT_TYPE;

            this.mJpgStreams = new Dictionary<int, MemoryStream>();

            reset();

            // Reads the display DPI once so ScreenCapture can convert the primary screen size into
            // pixels.
            ScreenCapture.setDpiFactor();
        }

        public void reset()
        {
            CaptureManager.log.Info("reset");
            // A size of -1 guarantees that the next CaptureScreen sees a mismatch and calls init,
            // which refills the lists emptied below.
            lastWidth = -1; lastHeight = -1;

            lastSliceData.Clear();
            currentSliceData.Clear();
        }

        /// <summary>
        /// Must run only right after reset, because it appends row * column null entries to both
        /// lists; on non-empty lists they would grow past 16 entries.
        /// </summary>
        private void init(int width, int height)
        {
            CaptureManager.log.Info("init [" + width + "x" + height + "]");
            lastWidth = width; lastHeight = height;
            // Ceiling division so the tiles cover the whole image; a width of 1921 gives (1921 +
            // 3) / 4 = 481.
            sliceWidth = (lastWidth + DEFAULT_COLUMN - 1) / DEFAULT_COLUMN;
            sliceHeight = (lastHeight + DEFAULT_ROW - 1) / DEFAULT_ROW;

            row = DEFAULT_ROW;
            column = DEFAULT_COLUMN;

            // Null entries mean nothing is cached yet, so every tile of the first frame after init
            // counts as changed.
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    lastSliceData.Add(null);
                    currentSliceData.Add(null);
                }
            }
        }

        /// <summary>
        /// Creates the shared instance on first use and returns the same one on later calls.
        /// </summary>
        public static CaptureManager GetInstance()
        {
            if (gCaptureManager == null)
            {
                gCaptureManager = new CaptureManager();
            }
            return gCaptureManager;
        }

        // <summary>返回压缩好的图片数组,如果没有图片返回null </summary>
        public Dictionary<string, MemoryStream> CaptureScreen(System.Drawing.Rectangle rect)
        {
            // Collects only this call's streams; earlier ones were handed to the caller by
            // constructFiles.
            this.mJpgStreams.Clear();
            BitmapSource bs = ScreenCapture.CopyScreen(rect);
            if (bs == null)
            {
                CaptureManager.log.Warn("fail to capture screen");
                return null;
            }
            // A new size invalidates the whole grid, so the cache is rebuilt and every tile of
            // this frame is sent.
            if (bs.PixelHeight != lastHeight || bs.PixelWidth != lastWidth)
            {
                //reset and init
                reset();
                init(bs.PixelWidth, bs.PixelHeight);
            }

            //分割图片并且与上一帧比较，得到需要发送的碎片
            try
            {
                mergeSlices(bs);
            }
            catch (ScreenCaptureException ex)
            {
                CaptureManager.log.Warn("fail to merge slice", ex);
                // The cache already holds this frame's changed tiles, which were never sent, so it
                // is reset and the next frame is sent in full.
                reset();
                foreach (KeyValuePair<int, System.IO.MemoryStream> item in this.mJpgStreams)
                {
                    item.Value.Close();
                }
                this.mJpgStreams.Clear();
                return null;
            }

            // With no changed tiles there is nothing to send, so null is returned and the sequence
            // number stays where it is.
            if (this.mJpgStreams.Count == 0)
            {
                return null;
            }

            // constructMetadata must run first, because constructFiles serializes the metadata and
            // then empties mJpgStreams.
            this.constructMetadata();
            return constructFiles();
        }

        //把图片分割成多个碎片
        private void mergeSlices(BitmapSource bs)
        {
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    //计算分片的坐标和大小
                    int index = i * DEFAULT_COLUMN + j;
                    // Tiles start at multiples of the slice size, and the last row and column take
                    // whatever remains. With width 1921 and sliceWidth 481, the last column starts
                    // at x = 1443 and is 1921 - 481 * 3 = 478 pixels wide.
                    int x = j * sliceWidth;
                    int y = i * sliceHeight;
                    int w = sliceWidth; if (j == column - 1) w = lastWidth - sliceWidth * j;
                    int h = sliceHeight; if (i == row - 1) h = lastHeight - sliceHeight * i;

                    // Bytes per tile row with no padding. At 32 bits per pixel, a 480-pixel tile
                    // gives 32 * 480 / 8 = 1920 bytes, and 270 rows make 518400 bytes.
                    int stride = bs.Format.BitsPerPixel * w / 8;
                    int length = stride * h;

                    System.Windows.Int32Rect rcFrom = new System.Windows.Int32Rect(x, y, w, h);
                    // Allocated on demand; a slot is left null after the first-frame swap, when
                    // the empty cache slot had no buffer to hand back.
                    if (currentSliceData[index] == null)
                    {
                        currentSliceData[index] = new byte[length];
                    }

                    bs.CopyPixels(rcFrom, currentSliceData[index], stride, 0);

                    //对比一下当前的图象段和上一帧对应的图象段是否相等
                    if (lastSliceData[index] == null || !compareByteArray(lastSliceData[index],
                                             currentSliceData[index], length))
                    {
                        //不相等则说明该碎片是新的需要被发送出去
                        byte[] tmp = lastSliceData[index];
                        // The changed tile becomes the cached copy, and the old cached buffer is
                        // recycled as scratch for the next frame.
                        lastSliceData[index] = currentSliceData[index];//当前的碎片存到缓存中
                        currentSliceData[index] = tmp;

                        // Encodes from the cache slot, which now holds this frame's pixels.
                        MemoryStream ms = WriteJpeg(lastSliceData[index], w, h, stride, CaptureManager.DEFAULT_JPEG_QUALITY);
                        if (ms == null)
                        {
                            // A failed encode aborts the whole frame; CaptureScreen closes the
                            // streams built so far, resets the cache and returns null.
                            throw new ScreenCaptureException();
                        }
                        else
                        {
                            this.mJpgStreams.Add(index, ms);
                        }
                    }
                }
            }
        }

        //构造文件的元数据信息
        private void constructMetadata()
        {
            ContentMetadata realData = new ContentMetadata();
            // Post-increment: this frame carries the current value and the counter moves on.
            realData.seq = gSeqNumber++;
            realData.sliceWidth = sliceWidth;
            realData.sliceHeight = sliceHeight;
            realData.width = lastWidth;
            realData.height = lastHeight;

            int numberOfSlice = this.mJpgStreams.Count;
            ContentMetadata.SliceInfo[] slices = new ContentMetadata.SliceInfo[numberOfSlice];

            int i = 0;
            // Each entry names its JPEG "<index>.jpg", the same key constructFiles uses for the
            // stream.
            foreach (int index in this.mJpgStreams.Keys)
            {
                ContentMetadata.SliceInfo tmpInfo = new ContentMetadata.SliceInfo();
                tmpInfo.cellId = index;
                tmpInfo.fileName = string.Format("{0}.jpg", index);
                slices[i++] = tmpInfo;
            }

            realData.slices = slices;

            // The tile metadata becomes a JSON string inside the outer Metadata, which
            // constructFiles serializes again as a whole.
            metadata.content = JsonUtil.toJson(realData);
        }

        private Dictionary<string, MemoryStream> constructFiles()
        {
            Dictionary<string, MemoryStream> files = new Dictionary<string, MemoryStream>();

            string metadataStr = JsonUtil.toJson(this.metadata);
            MemoryStream msMetadata = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(metadataStr));
            files.Add(CaptureManager.DEFAULT_METADATA_FILENAME, msMetadata);

            foreach (KeyValuePair<int, MemoryStream> item in this.mJpgStreams)
            {
                files.Add(string.Format("{0}.jpg", item.Key), item.Value);
            }

            // Ownership of the JPEG streams passes to the caller, which must close them; clearing
            // the dictionary keeps a later call from closing or reusing them.
            this.mJpgStreams.Clear();

            return files;
        }

        //创建jpg流
        private MemoryStream WriteJpeg(byte[] data, int width, int height, int stride, int quality)
        {
            // The tile bytes are read as 32-bit BGRA, using the stride that mergeSlices computed
            // for this tile.
            BitmapSource bmpSource = BitmapSource.Create(width, height, 0, 0,
                        PixelFormats.Bgra32, null, data, stride);

            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(bmpSource);
            encoder.Frames.Add(frame);
            encoder.QualityLevel = quality;

            MemoryStream ms = new MemoryStream();
            try
            {
                encoder.Save(ms);
                return ms;
            }
            catch (Exception ex)
            {
                CaptureManager.log.Info("fail to save jpg ", ex);
                return null;
            }
        }

        //对比数组是否从开始到指定的长度的内容都一样
        private bool compareByteArray(byte[] first, byte[] second, int length)
        {
            // Compares only the first length bytes and stops at the first difference; both arrays
            // must hold at least length bytes.
            for (int i = 0; i < length; i++)
            {
                if (first[i] != second[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Steps the sequence number back by one and swaps every tile's cached and scratch buffers
        /// back. Before the first init, row and column are 0, so only the sequence number changes.
        /// </summary>
        public void recover()
        {
            gSeqNumber--;
            CaptureManager.log.Info("recover seq " + gSeqNumber);
        
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < column; j++)
                {
                    int index = i * DEFAULT_COLUMN + j;
                    byte[] tmp = lastSliceData[index];
                    lastSliceData[index] = currentSliceData[index];//当前的碎片存到缓存中
                    currentSliceData[index] = tmp;
                }
            }
        }
    }

    [DataContract]
    class Metadata
    {
        [DataMember]
        public string type;
        [DataMember]
        public string content;
        [DataMember]
        public string additional;
    }

    [DataContract]
    class ContentMetadata
    {
        //帧的序列号
        [DataMember]
        public long seq;

        //帧的尺寸
        [DataMember]
        public int width;
        [DataMember]
        public int height;

        //切片的尺寸
        [DataMember]
        public int sliceWidth;
        [DataMember]
        public int sliceHeight;

        [DataMember]
        public SliceInfo[] slices;

        [DataContract]
        public class SliceInfo
        {
            [DataMember]
            public int cellId;
            [DataMember]
            public string fileName = "";
        }
    }


}
