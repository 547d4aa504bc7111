/*
 * Describes frame metadata for received content, where a frame is split into slices and each slice
 * is stored as a file under its cell id.
 */
using System.Collections.Generic;

namespace VellaLix.Module.ContentRecv
{
    class ContentSliceInfo
    {
        public int cellId { get; set; }
        public string fileName { get; set; }
    }

    /// <summary>
    /// Frame metadata as it arrives: the slices map a cell id to its file name.
    /// </summary>
    class InternalContentFrameMetadata
    {
        public long seq { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int sliceWidth { get; set; }
        public int sliceHeight { get; set; }
        public Dictionary<int, string> slices;

        public InternalContentFrameMetadata() { }

        public InternalContentFrameMetadata(InternalContentFrameMetadata other)
        {
            this.seq = other.seq;
            this.width = other.width;
            this.height = other.height;
            this.sliceWidth = other.sliceWidth;
            this.sliceHeight = other.sliceHeight;
            // A new dictionary, so slices added or removed on the copy leave the original alone; a
            // null other.slices makes this constructor throw.
            this.slices = new Dictionary<int, string>(other.slices);
        }
    }
}
