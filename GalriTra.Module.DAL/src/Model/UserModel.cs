/*
 * A bindable user-list row: IsChecked, Index, User, PassWord, Identification and Time each keep a
 * backing field and are set through the base class's SetProperty. Identificationstring is the one
 * derived, read-only value.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System;
using System.Text;

namespace GalriTra.Module.DAL.Model
{
    public class UserModel : ViewModelBase
    {
        bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                SetProperty(ref isChecked, value);
            }
        }

        int index;

        public int Index
        {
            get { return index; }
            set
            {
                SetProperty(ref index, value);
            }
        }

        string user;

        public string User
        {
            get { return user; }
            set
            {
                SetProperty(ref user, value);
            }
        }

        string passWord;

        public string PassWord
        {
            get { return passWord; }
            set
            {
                SetProperty(ref passWord, value);
            }
        }

        IdentificationEnum identification;

        public IdentificationEnum Identification
        {
            get { return identification; }
            set
            {
                SetProperty(ref identification, value);
            }
        }

        /// <summary>
        /// Turns the Identification value's enum description into a key and looks it up through
        /// Strings.GetString, so the text is built anew on each read. Identification's setter only
        /// passes its own field to SetProperty, so any refresh of bindings to this property must
        /// come from elsewhere.
        /// </summary>
        public string Identificationstring
        {
            get
            {
                return Strings.GetString(Identification.GetEnumDescription());
            }
        }

        DateTime time;

        public DateTime Time
        {
            get { return time; }
            set
            {
                SetProperty(ref time, value);
            }
        }
    }
}
