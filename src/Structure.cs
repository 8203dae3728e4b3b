/*
 * Holds a flat list of type signatures, each with its field and method signatures, and answers
 * lookups by comparing them with Cecil full names, so entries must use that exact text. Methods
 * are matched exactly first, then by the listed signature with any explicit interface prefix
 * dropped; types and fields are matched exactly. Equality and hashing follow the list order.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    public class Structure : IStructure
    {
        public Structure()
        {
            Types = new List<TypeSignature>();
        }

        public List<TypeSignature> Types { get; set; }

        #region Implementation of IStructure

        public bool Contains(TypeDefinition typeDefinition)
        {
            // Matches any entry with the name, even one with no members listed.
            return Types.Any(t => t.Signature == typeDefinition.FullName);
        }

        public bool Contains(MethodDefinition methodDefinition)
        {
            // When two entries share a type name, only the first one's methods and fields are
            // searched.
            var typeSignature = TypeSignatureFor(methodDefinition.DeclaringType);
            // An unlisted declaring type means the member is not contained, whatever its
            // signature.
            if (typeSignature == null)
                return false;

            if (typeSignature.Methods.Any(m => CompareSignatures(m, methodDefinition)))
                return true;

            // Falls back to the listed signature without an explicit interface's name, so a listed
            // "R T::I.M()" also matches "R T::M()".
            return typeSignature.Methods.Any(m => LooseCompareSignatures(m, methodDefinition));
        }

        private static bool CompareSignatures(MemberSignature m, MemberReference methodDefinition)
        {
            // Cecil's FullName reads "ReturnType DeclaringType::Name(ParameterTypes)", the form
            // both builders store.
            return m.Signature == methodDefinition.FullName;
        }

        private static bool LooseCompareSignatures(MethodSignature m, MemberReference methodDefinition)
        {
            return m.LooseSignature == methodDefinition.FullName;
        }

        public bool Contains(FieldDefinition fieldDefintion)
        {
            var typeSignature = TypeSignatureFor(fieldDefintion.DeclaringType);
            if (typeSignature == null)
                return false;

            return typeSignature.Fields.Any(f => f.Signature == fieldDefintion.FullName);
        }

        #endregion

        private TypeSignature TypeSignatureFor(TypeDefinition typeDefinition)
        {
            return Types.FirstOrDefault(t => t.Signature == typeDefinition.FullName);
        }

        #region Object Overrides

        public override bool Equals(object obj)
        {
            var other = obj as Structure;
            if (other == null) return false;
            return Equals(other);
        }

        public bool Equals(Structure other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (Types.Count != other.Types.Count) return false;
            // Compares entry by entry at the same index, so the same types in another order
            // differ.
            if (Types.Where((t, i) => !t.Equals(other.Types[i])).Any()) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Built from the types in order, as Equals compares them.
            return (Types != null ? Types.Aggregate(0, (result, t) => (result*397) ^ t.GetHashCode()) : 0);
        }

        #endregion
    }
}
