/*
 * Unit tests for the client's data helpers. They cover how a device number type maps to
 * EDeviceType and DeviceInfo value equality and cloning. They also check the text NetTestResult
 * makes of a network detect result, the content, decoder and FECC queries over layout and
 * conference data, and that DeepClone copies nested arrays.
 */
using System.Collections.Generic;
using GalvelioClient;
using GalvelioClient.View.Utils;
using GalvelioClient.ViewModel;
using WinXYSDK;
using Xunit;

namespace Galvelio.Tests
{
    public class ClientDataTests
    {
        /// <summary>
        /// The lowercase "app" is expected to map to EDTUnknown, not EDTAPP. This overload takes
        /// the number type as a string, while the next test passes the enum directly.
        /// </summary>
        [Theory]
        [InlineData("CONFNO", EDeviceType.EDTCloudMeetingRoom)]
        [InlineData("H323", EDeviceType.EDTH323)]
        [InlineData("TVBOX", EDeviceType.EDTTVBOX)]
        [InlineData("app", EDeviceType.EDTUnknown)]
        public void DeviceNumberTypesMapToDeviceTypes(string numberType, EDeviceType expected)
        {
            Assert.Equal(expected, new DeviceInfo("1", "Room", "9001", null, numberType, null, false).Type);
        }

        [Fact]
        public void DevicesAreEqualOnlyWhenEveryFieldIs()
        {
            // The copies differ from this device only in "pw" versus "PW" or in the last flag.
            // Both must compare unequal, so equality is expected to be case-sensitive and to
            // include the flag.
            var device = new DeviceInfo("1", "Room", "9001", "", EDeviceType.EDTAPP, "pw", true);

            Assert.Equal(device, device.Clone());
            Assert.Equal(device.GetHashCode(), device.Clone().GetHashCode());
            Assert.NotEqual(device, new DeviceInfo("1", "Room", "9001", "", EDeviceType.EDTAPP, "PW", true));
            Assert.NotEqual(device, new DeviceInfo("1", "Room", "9001", "", EDeviceType.EDTAPP, "pw", false));

            // All text fields are null here, which checks that Equals and GetHashCode work on
            // nulls and that a clone still compares equal.
            var unnamed = new DeviceInfo(null, null, null, null, EDeviceType.EDTAPP, null);
            Assert.Equal(unnamed, unnamed.Clone());
            Assert.Equal(unnamed.GetHashCode(), unnamed.Clone().GetHashCode());
        }

        [Fact]
        public void NetTestResultFormatsTheDetectResult()
        {
            // The expected texts are 1500000 shown as "1500K", that is divided by 1000, and
            // lostRate, jitter and rtt with "%" or "ms" appended. missorder 6 out of pktNum 2000
            // gives 6 / 2000 × 1000 = 3 per thousand.
            var result = new NetTestResult(new DetectResultDetailManaged { setBandwidth = 1500000, lostRate = 2, jitter = 30, rtt = 40, missorder = 6, pktNum = 2000 });

            Assert.Equal("1500K", result.setBandwidth);
            Assert.Equal("2%", result.lostRate);
            Assert.Equal("30ms", result.jitter);
            Assert.Equal("40ms", result.rtt);
            Assert.Equal("3‰", result.missorder);
            // With pktNum left at 0, the missorder text is expected to be "0‰" rather than a
            // division error.
            Assert.Equal("0‰", new NetTestResult(new DetectResultDetailManaged { missorder = 6 }).missorder);
        }

        [Fact]
        public void LayoutResultQueriesFindTheContentElement()
        {
            // Only the people element carries the no-detector state and feccOri 2, so the decoder
            // and FECC queries must look past the content element to find them. A default element
            // has neither.
            var people = new UILayoutResultElementManaged { layoutState = LayoutVideoStateManaged.LAYOUT_VIDEO_STATE_NODETECTOR, feccOri = 2 };
            var content = new UILayoutResultElementManaged { sessionType = AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT };
            var layout = new UILayoutResultManaged { layoutInfos = new[] { people, content } };
            var peopleOnly = new UILayoutResultManaged { layoutInfos = new[] { new UILayoutResultElementManaged() } };

            Assert.True(LayoutResultHelper.IsContentExist(layout));
            Assert.Same(content, LayoutResultHelper.GetContentElement(layout));
            Assert.True(LayoutResultHelper.IsNoDecoderElementExist(layout));
            Assert.True(LayoutResultHelper.IsFeccEnable(layout));
            Assert.False(LayoutResultHelper.IsContentExist(peopleOnly));
            Assert.Null(LayoutResultHelper.GetContentElement(peopleOnly));
            Assert.False(LayoutResultHelper.IsNoDecoderElementExist(peopleOnly));
            Assert.False(LayoutResultHelper.IsFeccEnable(peopleOnly));
            // A null layout is expected to give false rather than throw.
            Assert.False(LayoutResultHelper.IsContentExist(null));
            Assert.False(LayoutResultHelper.IsContent(null));
        }

        [Fact]
        public void OnlyTheFirstContentSessionDecidesWhetherContentExists()
        {
            var first = new SessionInfoManaged { sessionType = AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT, endpointCount = 0 };
            var second = new SessionInfoManaged { sessionType = AVSessionTypeManaged.LAYOUT_AVSESSION_TYPE_CONTENT, endpointCount = 3 };
            var people = new SessionInfoManaged { endpointCount = 5 };

            // The first content session has 0 endpoints and the second has 3. Content is expected
            // to be absent when the empty one comes first, so only the first content session
            // counts.
            Assert.False(ConfInfoHelper.IsContentExist(new ConfInfoManaged { sessionInfos = new[] { people, first, second } }));
            Assert.True(ConfInfoHelper.IsContentExist(new ConfInfoManaged { sessionInfos = new[] { people, second } }));
            // The people stream count is expected to equal displayableEpCount, and 0 for null
            // conference info.
            Assert.Equal(4, ConfInfoHelper.GetPeopleStreamCount(new ConfInfoManaged { displayableEpCount = 4 }));
            Assert.Equal(0, ConfInfoHelper.GetPeopleStreamCount(null));
        }

        [Fact]
        public void DeepCloneCopiesNestedObjects()
        {
            var original = new List<int[]> { new[] { 1, 2 } };

            var copy = original.DeepClone();
            // Changing the original's inner array after cloning must leave the copy at 1, so the
            // inner array is copied rather than shared.
            original[0][0] = 9;

            Assert.Equal(1, copy[0][0]);
        }
    }
}
