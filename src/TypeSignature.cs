/*
 * Holds a type's signature text with its field and method signatures, and defines equality as the
 * same text plus the same members in the same order. Both constructors start with empty member
 * lists, which parsing and assembly reading then fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Gendarme.Flash.Framework.SupportList
{
    public class TypeSignature
    {
        public TypeSignature()
        {
            Fields = new List<FieldSignature>();
            Methods = new List<MethodSignature>();
        }

        public TypeSignature(String signature)
        {
            Signature = signature;
            Fields = new List<FieldSignature>();
            Methods = new List<MethodSignature>();
        }

        /// <summary>
        /// Compared as text with a Cecil type full name, e.g. "System.String".
        /// </summary>
        public string Signature { get; set; }
        public List<FieldSignature> Fields { get; set; }
        public List<MethodSignature> Methods { get; set; }

        #region Object Overrides

        public override bool Equals(object obj)
        {
            var other = obj as TypeSignature;
            if (other == null) return false;
            return Equals(other);
        }

        public bool Equals(TypeSignature other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            if (other.Signature != Signature)
                return false;
            // Fields and methods are compared separately, so a member's kind matters even though
            // MemberSignature equality alone ignores it.
            if (!CompareMembers(other.Fields, Fields))
                return false;

            if (!CompareMembers(other.Methods, Methods))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplication wrap instead of throwing in a checked build.
            unchecked
            {
                int result = (Signature != null ? Signature.GetHashCode() : 0);
                // 397 is an odd multiplier that spreads the bits; the lists add their counts, so
                // that equal signatures hash alike.
                result = (result*397) ^ (Fields != null ? Fields.Count : 0);
                result = (result*397) ^ (Methods != null ? Methods.Count : 0);
                return result;
            }
        }

        private static bool CompareMembers<T>(ICollection<T> src, IList<T> dst)
        {
            // Counts are compared first so indexing into dst below stays in range.
            if (src.Count != dst.Count)
                return false;

            // Pairs items by position: [a, b] against [b, a] is unequal.
            if (src.Where((t, i) => !t.Equals(dst[i])).Any())
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return Signature;
        }
        #endregion
    }
}
