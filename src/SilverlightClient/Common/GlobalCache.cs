/*
 * Holds values shared across the client, read and written by property name through reflection so
 * callers such as ModelManager can pass names as strings.
 */
using System;
using PortableLibrary;
using System.Reflection;

namespace SilverlightClient.Common
{
    public class GlobalCache
    {
        public object LoadProperty(string propertyName)
        {
            // GetProperty returns null for a name that is not a public property, and the call on
            // that null then throws.
            PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName);
            return propertyInfo.GetValue(this, null);
        }
        public void WriteProperty(string propertyName, object propertyValue, Type propertyType)
        {
            PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName);
            // ChangeType returns null for a null reference-type value and passes through a value
            // already of the target type.
            propertyInfo.SetValue(this, Convert.ChangeType(propertyValue, propertyType, null), null);
        }

        // UserContext
        private UserContext userContext;
        public UserContext UserContext { get { return userContext; } set { userContext = value; } }
    }
}
