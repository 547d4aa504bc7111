/*
 * Holds a received content frame: tile images keyed by file name, plus metadata giving the frame
 * size, the tile size and which grid cell each file fills. ContentFrameMetadata rebuilds that
 * metadata with its slices as a list of cell and file pairs. It converts them from the internal
 * form, where slices map cell id to file name. ContentFrame can copy another frame and check that
 * every listed slice has image data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO.Compression;
using log4net;


namespace VellaLix.Module.ContentRecv
{
    class ContentFrameMetadata
    {
        public long seq { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int sliceWidth { get; set; }
        public int sliceHeight { get; set; }

        public List<ContentSliceInfo> slices;

        public ContentFrameMetadata() { }

        public ContentFrameMetadata(InternalContentFrameMetadata inter)
        {
            this.seq = inter.seq;
            this.width = inter.width;
            this.height = inter.height;
            this.sliceWidth = inter.sliceWidth;
            this.sliceHeight = inter.sliceHeight;

            // Slice order follows the enumeration order of the inter.slices dictionary.
            this.slices = new List<ContentSliceInfo>(inter.slices.Count);
            foreach (KeyValuePair<int, string> it in inter.slices)
            {
                ContentSliceInfo tmpSlice = new ContentSliceInfo();
                tmpSlice.cellId = it.Key;
                tmpSlice.fileName = it.Value;
                this.slices.Add(tmpSlice);
            }
        }
    }

    //之前定义的数据结构和json格式存在冲突，造成序列化后json字段名变化的问题，所以后面的协议比较怪。。。
    class ContentFrame
    {
        public Dictionary<string, byte[]> data;
        public InternalContentFrameMetadata metadata { get; set; }

        public ContentFrame() { }

        public ContentFrame(ContentFrame other)
        {
            this.metadata = new InternalContentFrameMetadata(other.metadata);
            // The copy gets its own dictionary, but the byte arrays are shared with the source
            // frame.
            this.data = new Dictionary<string,byte[]>(other.data.Count);
            foreach (KeyValuePair<string, byte[]> it in other.data)
            {
                this.data.Add(it.Key, it.Value);
            }
        }

        public bool checkValid()
        {
            if (this.metadata == null || this.metadata.slices == null)
            {
                return false;
            }
            foreach (KeyValuePair<int, string> it in this.metadata.slices)
            {
                // A file name missing from data makes the indexer throw KeyNotFoundException
                // rather than return false.
                if (this.data[it.Value] == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
