/*
 * Checks how content-frame metadata is flattened into a slice list and when a received frame
 * counts as complete. Both tests share one metadata sample, so the file names in its cell map are
 * the keys the frame's data must carry.
 */
using System.Collections.Generic;
using VellaLix.Module.ContentRecv;
using Xunit;

namespace Galvelio.Tests
{
    public class ContentRecvTests
    {
        private static InternalContentFrameMetadata Metadata()
        {
            // Cells 0 and 5 each name one slice file. The validity test must supply bytes under
            // exactly "0.jpg" and "5.jpg".
            return new InternalContentFrameMetadata
            {
                seq = 7, width = 1920, height = 1080, sliceWidth = 480, sliceHeight = 270,
                slices = new Dictionary<int, string> { { 0, "0.jpg" }, { 5, "5.jpg" } }
            };
        }

        [Fact]
        public void MetadataFlattensTheCellMapIntoSlices()
        {
            var flat = new ContentFrameMetadata(Metadata());

            Assert.Equal(7, flat.seq);
            Assert.Equal(480, flat.sliceWidth);
            // The flattened slices keep cell order, so cell ids and file names pair up index by
            // index.
            Assert.Equal(new[] { 0, 5 }, flat.slices.ConvertAll(s => s.cellId));
            Assert.Equal(new[] { "0.jpg", "5.jpg" }, flat.slices.ConvertAll(s => s.fileName));
        }

        [Fact]
        public void FrameIsValidOnlyWithMetadataAndDataForEverySlice()
        {
            // A frame with no metadata is invalid even though its data map exists.
            var frame = new ContentFrame { data = new Dictionary<string, byte[]>() };
            Assert.False(frame.checkValid());

            frame.metadata = Metadata();
            frame.data["0.jpg"] = new byte[] { 1 };
            // A listed file name whose value is null still leaves the frame invalid.
            frame.data["5.jpg"] = null;
            Assert.False(frame.checkValid());

            frame.data["5.jpg"] = new byte[] { 2 };
            Assert.True(frame.checkValid());
            // A frame built from a valid frame stays valid.
            Assert.True(new ContentFrame(frame).checkValid());
        }
    }
}
