/*
 * Describes the other party of a call and how the call runs: peer identity, device and call type,
 * and the content-only, Galvelio, conference and group flags. Both constructors start Image from
 * the application resource "imageDefaulContact104". The parameterless one gives empty strings and
 * neutral enum values. ToString prints the fields for logging.
 */
using System;
using System.Windows.Media.Imaging;

namespace GalvelioClient.ViewModel
{
    public class CallPeerInfo
    {
        public String Id { get; set; }
        public String DisplayName { get; set; }
        public String Number { get; set; }
        public String PortraitUrl { get; set; }
        public EDeviceType DevType { get; set; }
        public CallType Calltype { get; set; }
        public bool ContentOnly { get; set; }
        public bool CallFromGalvelio { get; set; }
        public bool ConferenceCall { get; set; }
        public bool GroupCall { get; set; }

        /// <summary>
        /// Starts as null but is set in each constructor. Callers may replace it with the peer's
        /// own portrait.
        /// </summary>
        public BitmapImage Image = null;

        public CallPeerInfo(){
            Id = string.Empty;
            DisplayName = string.Empty;
            Number = string.Empty;
            PortraitUrl = string.Empty;
            DevType = EDeviceType.EDTUnknown;
            Calltype = CallType.CALL_NONE;
            CallFromGalvelio = false;
            ConferenceCall = false;
            ContentOnly = false;
            // FindResource throws when the key is missing, and the cast throws if the resource is
            // not a BitmapImage. Building a peer therefore needs a running App whose resources
            // define this key.
            Image = (BitmapImage)App.Current.FindResource("imageDefaulContact104");
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one stores the strings as passed, so they may
        /// be null. GroupCall stays at its default of false.
        /// </summary>
        public CallPeerInfo(string Id, string displayName, string number, string url, EDeviceType type, CallType direction, bool isCallFromGalvelio = false)
        {
            this.Id = Id;
            DisplayName = displayName;
            Number = number;
            PortraitUrl = url;
            DevType = type;
            Calltype = direction;
            CallFromGalvelio = isCallFromGalvelio;
            ConferenceCall = false;
            ContentOnly = false;
            Image = (BitmapImage)App.Current.FindResource("imageDefaulContact104");
        }

        /// <summary>
        /// Writes "null" for any null string field, which the second constructor allows.
        /// </summary>
        public override String ToString()
        {
            return "CallPeerInfo: " 
                + "Id: " + ((Id == null)? "null" : Id)
                + ", DisplayName: " + ((DisplayName == null) ? "null" : DisplayName)
                + ", Number: " + ((Number == null) ? "null" : Number)
                + ", PortraitUrl: " + ((PortraitUrl == null) ? "null" : PortraitUrl)
                + ", DevType: " + DevType
                + ", Calltype: " + Calltype
                + ", CallFromGalvelio: " + CallFromGalvelio
                + ", ConferenceCall: " + ConferenceCall
                + ", ContentOnly: " + ContentOnly;
        }
    }
}
