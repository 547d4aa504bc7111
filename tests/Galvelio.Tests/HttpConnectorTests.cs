/*
 * Posts a two-part frame (a metadata text and a binary slice) through HttpConnector to the test
 * server. It then reads back what the server kept under the res_id given in the query.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using VellaLix.Utils.Common;
using Xunit;

namespace Galvelio.Tests
{
    [Collection("server")]
    public class HttpConnectorTests
    {
        private readonly ServerFixture fixture;

        public HttpConnectorTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        private static Dictionary<string, MemoryStream> Frame()
        {
            return new Dictionary<string, MemoryStream>
            {
                { "metadata.txt", new MemoryStream(Encoding.UTF8.GetBytes("{\"type\":\"frames\"}")) },
                { "3.jpg", new MemoryStream(new byte[] { 0xFF, 0xD8, 0x0D, 0x0A, 0xFF, 0xD9 }) }
            };
        }

        [Fact]
        public void PostsEachStreamAsAPartUnderItsName()
        {
            string path = "/content_server/v1/putcontent?res_id=r1&platform=win";

            // HttpPostData takes the full URL and the path separately, then a timeout of 5000, the
            // named streams and a key. It returns true only when the post succeeds.
            Assert.True(HttpConnector.HttpPostData(fixture.Server.BaseUrl + path, path, 5000, Frame(), "key"));

            var kept = fixture.Server.GetContent("r1");
            Assert.Equal("{\"type\":\"frames\"}", Encoding.UTF8.GetString(kept["metadata.txt"]));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0x0D, 0x0A, 0xFF, 0xD9 }, kept["3.jpg"]);
        }

        [Fact]
        public void AnErrorAnswerGivesFalse()
        {
            // Without res_id the server answers with an error, and the method gives false instead
            // of throwing.
            string path = "/content_server/v1/putcontent?platform=win";

            Assert.False(HttpConnector.HttpPostData(fixture.Server.BaseUrl + path, path, 5000, Frame(), "key"));
        }
    }
}
