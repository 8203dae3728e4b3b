/*
 * Holds one member's signature text and defines equality, hashing and printing by that text alone,
 * so signatures compare as plain strings.
 */
namespace Gendarme.Flash.Framework.SupportList
{
    /// <summary>
    /// Base Signature class, don't use directly, use one of its implementations instead.
    /// </summary>
    public class MemberSignature
    {
        public MemberSignature()
        {
           
        }

        public MemberSignature(string signature)
        {
            Signature = signature;
        }

        public string Signature { get; set; }

        #region Object Overrides

        public override bool Equals(object obj)
        {
            var other = obj as MemberSignature;
            // Any MemberSignature subclass qualifies, so a field and a method signature with the
            // same text are equal.
            return other != null && Equals(other);
        }

        public bool Equals(MemberSignature other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // String == is ordinal and case-sensitive; two null signatures are equal.
            return other.Signature == Signature;
        }

        public override int GetHashCode()
        {
            return (Signature != null ? Signature.GetHashCode() : 0);
        }

        public override string ToString()
        {
            return Signature;
        }
        #endregion
    }
}
