/*
 * Holds a user's name, email and role as data-contract members. Each setter stores the value and
 * raises a change notification through the base class. Clone builds a separate copy of these three
 * values.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using PortableLibrary.Common;

namespace PortableLibrary
{
    [DataContract()]
    public class UserContext : BaseViewModel, INotifyPropertyChanged
    {
        string username;
        string email;
        string role;

        /// <summary>
        /// DataMember includes this property in data-contract serialization; the inherited
        /// WaitingModel has no DataMember and is left out.
        /// </summary>
        [DataMember()]
        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
                NotifyPropertyChanged("Username");
            }
        }

        [DataMember()]
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                NotifyPropertyChanged("Email");
            }
        }

        [DataMember()]
        public string Role
        {
            get
            {
                return role;
            }
            set
            {
                role = value;
                NotifyPropertyChanged("Role");
            }
        }

        /// <summary>
        /// The copy gets only the three strings: WaitingModel stays false and no subscribers carry
        /// over. The initializer's notifications fire on the new object, which has no listeners
        /// yet.
        /// </summary>
        public UserContext Clone()
        {
            return new UserContext
            {
                Username = this.Username, 
                Email = this.Email,
                Role = this.Role
            };
        }
    }
}
