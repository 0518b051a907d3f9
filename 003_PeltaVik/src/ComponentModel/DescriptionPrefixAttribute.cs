/*
 * An attribute that carries a prefix string. Two instances are equal only when their prefixes
 * match, and an instance counts as default when it equals the shared Default, whose prefix is
 * empty.
 */
using System;

namespace PeltaVik.ComponentModel
{
    [AttributeUsage(AttributeTargets.All)]
    public class DescriptionPrefixAttribute : Attribute
    {
        public static readonly DescriptionPrefixAttribute Default;

        static DescriptionPrefixAttribute()
        {
            Default = new DescriptionPrefixAttribute();
        }

        public DescriptionPrefixAttribute()
            : this(String.Empty)
        {
        }

        public DescriptionPrefixAttribute(string prefix)
        {
            PrefixValue = prefix;
        }

        public virtual string Prefix
        {
            get { return PrefixValue; }
        }

        protected string PrefixValue { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            var other = obj as DescriptionPrefixAttribute;
            // Compares through the virtual Prefix with ordinal string equality, so a subclass that
            // overrides Prefix takes part in the comparison.
            return (other != null) && (other.Prefix == Prefix);
        }

        public override int GetHashCode()
        {
            return Prefix.GetHashCode();
        }

        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }
    }
}
