/*
 * Resolves a display name by reading the public static property named by the key on a resource
 * type, and returns the key unchanged when no such property exists.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using SolroNor.Source.Data;

namespace SolroNor.Data
{
    public class LocDisplayNameAttribute : DisplayNameAttribute
    {
        private PropertyInfo _nameProperty;
        private Type _resourceType;

        public LocDisplayNameAttribute(string displayNameKey)
            : base(displayNameKey)
        {
            // Defaults to DataHeaders; setting NameResourceType before DisplayName is read
            // switches the lookup to another type.
            _resourceType = typeof(DataHeaders);
        }

        public Type NameResourceType
        {
            get { return _resourceType; }
            set { _resourceType = value; }
        }

        public override string DisplayName
        {
            get
            {
                _nameProperty = _resourceType.GetProperty(base.DisplayName, BindingFlags.Static | BindingFlags.Public);
                if (_nameProperty == null)
                {
                    return base.DisplayName;
                }
                // The target argument is ignored for static properties; a property value that is
                // not a string makes the cast throw.
                return (string)_nameProperty.GetValue(_nameProperty.DeclaringType, null);
            }
        }
    }
}
