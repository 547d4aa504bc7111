/*
 * Describes a callable device and compares by value over all seven fields. All three constructors
 * replace null strings with empty ones, and Equals and GetHashCode rely on this because they call
 * methods on those fields. The constructor that takes a string number type maps that name to
 * EDeviceType. Clone goes through the seven-argument constructor, so the copy equals the original
 * and gives the same hash.
 */
using System;

namespace GalvelioClient.ViewModel
{
    public class DeviceInfo
    { 
        public String Id { get; set; }
        public String DisplayName { get; set; }
        public String Number { get; set; }
        public String AvatarUrl { get; set; }
        public bool NeedPassword { get; set; }
        public String Password { get; set; }
        public EDeviceType Type { get; set; }
      
        /// <summary>
        /// Like the other constructors, this one stores null strings as empty ones, since Equals
        /// and GetHashCode call methods on those fields.
        /// </summary>
        public DeviceInfo(String id, String displayName, String number, String url, EDeviceType type, String password)
        {
            Id = id == null ? String.Empty : id;
            DisplayName = displayName == null ? String.Empty : displayName;
            Number = number == null ? String.Empty : number;
            AvatarUrl = url == null ? String.Empty : url;
            Type = type;
            Password = password == null ? String.Empty : password;
            NeedPassword = false;
        }

        /// <summary>
        /// Same as the first constructor, except that NeedPassword comes from the caller instead of
        /// being set to false.
        /// </summary>
        public DeviceInfo(String id, String displayName, String number, String url, EDeviceType type, String password,bool needPassword)
        {
            Id = id == null ? String.Empty : id;
            DisplayName = displayName == null ? String.Empty : displayName;
            Number = number == null ? String.Empty : number;
            AvatarUrl = url == null ? String.Empty : url;
            Type = type;
            Password = password == null ? String.Empty : password;
            NeedPassword = needPassword;
        }

        /// <summary>
        /// Maps the number type with case-sensitive exact matches. "CONFERENCE" and "CONFNO" both
        /// give EDTCloudMeetingRoom. Any other name, such as "app", stays EDTUnknown.
        /// </summary>
        public DeviceInfo(String id, String displayName, String number, String url, String numberType, String password, bool needPassword)
        {
            Id = id == null ? String.Empty : id;
            DisplayName = displayName == null ? String.Empty : displayName;
            Number = number == null ? String.Empty : number;
            AvatarUrl = url == null ? String.Empty : url;
            Password = password == null ? String.Empty : password;
            NeedPassword = needPassword;
            Type = EDeviceType.EDTUnknown;

            // The literal is the receiver, so a null numberType makes Equals return false instead
            // of throwing, and the type stays EDTUnknown.
            if ("CONFERENCE".Equals(numberType) || "CONFNO".Equals(numberType))
            {
                Type = EDeviceType.EDTCloudMeetingRoom;
            }
            else if ("H323".Equals(numberType))
            {
                Type = EDeviceType.EDTH323;
            }
            else if ("APP".Equals(numberType))
            {
                Type = EDeviceType.EDTAPP;
            }
            else if ("GALVELIO".Equals(numberType))
            {
                Type = EDeviceType.EDTGalvelio;
            } 
            else if ("BRUCE".Equals(numberType)) {
                Type = EDeviceType.EDTBRUCE;
            }
            else if ("TVBOX".Equals(numberType)) {
                Type = EDeviceType.EDTTVBOX;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // "as" yields null for any other type, so comparing with a non-DeviceInfo returns
            // false.
            DeviceInfo other = obj as DeviceInfo;
            if (other == null)
            {
                return false;
            }

            // Strings compare case-sensitively, and Password and NeedPassword take part. Two
            // entries for the same number that differ only in password are therefore unequal.
            return Id.Equals(other.Id)
                && DisplayName.Equals(other.DisplayName)
                && Number.Equals(other.Number)
                && AvatarUrl.Equals(other.AvatarUrl)
                && Type == other.Type
                && Password.Equals(other.Password)
                && NeedPassword == other.NeedPassword;
        }

        public DeviceInfo Clone()
        {
            // Passes the current field values, including NeedPassword, so the copy's Equals with
            // the original is true.
            return new DeviceInfo(Id, DisplayName, Number, AvatarUrl, Type, Password, NeedPassword);
        }

        public override int GetHashCode()
        {
            // XORs the field hashes, so any two objects that Equals finds equal get the same hash.
            // The password flag adds 0 or 1: two devices that differ only in NeedPassword get
            // hashes that differ in the lowest bit.
            return Id.GetHashCode()
                ^ DisplayName.GetHashCode()
                ^ Number.GetHashCode()
                ^ AvatarUrl.GetHashCode()
                ^ (int)Type
                ^ Password.GetHashCode()
                ^ (NeedPassword ? 1 : 0);
        }
    }
}
