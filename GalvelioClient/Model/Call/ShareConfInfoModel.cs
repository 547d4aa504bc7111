namespace GalvelioClient.Model.Call
{
    /// <summary>
    /// What an invitation to a meeting says.
    /// </summary>
    public class ShareConfInfoModel
    {
        public string DisplayName { get; set; }
        public string InviteUrl { get; set; }
        public string Number { get; set; }
        public string HWPassword { get; set; }
        public string LinkNumber { get; set; }
        public string PstnNumber { get; set; }
        public string VoiceNumber { get; set; }
    }
}
