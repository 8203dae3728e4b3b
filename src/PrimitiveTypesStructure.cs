/*
 * Recognises the built-in System types by name. A type counts when its namespace is exactly
 * "System" and its name is one of a fixed set, and a method or field counts when its declaring
 * type does.
 */
using System.Collections.Generic;
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    internal sealed class PrimitiveTypesStructure : IStructure
    {
        /// <summary>
        /// Fifteen simple names, matched ordinally and case-sensitively; names such as IntPtr and
        /// Decimal are absent, so those types are not contained.
        /// </summary>
        private readonly List<string> _primitiveTypes = new List<string> {
            "Byte", "Char", "Double", "Int16", "Int32",
            "Int64", "Object", "SByte", "Single", "String",
            "UInt16", "UInt32", "UInt64", "Void", "Boolean"
        };

        #region IStructure Members

        public bool Contains(TypeDefinition typeDefinition)
        {
            return IsPrimitiveType(typeDefinition);
        }

        public bool Contains(MethodDefinition methodDefinition)
        {
            // A method of System.Int32, such as Parse, is contained; one of System.Math is not.
            return IsPrimitiveType(methodDefinition.DeclaringType);
        }

        public bool Contains(FieldDefinition fieldDefintion)
        {
            return IsPrimitiveType(fieldDefintion.DeclaringType);
        }

        #endregion

        private bool IsPrimitiveType(TypeDefinition typeDefinition)
        {
            // A type named "String" outside System, as MyLib.String, fails here.
            if (!IsSystemNamespace(typeDefinition))
                return false;

            return _primitiveTypes.Contains(typeDefinition.Name);
        }

        private bool IsSystemNamespace(TypeDefinition typeDefinition)
        {
            return typeDefinition.Namespace == "System";
        }

        #region Object Overrides

        public override bool Equals(object obj)
        {
            return obj is PrimitiveTypesStructure;
        }

        public override int GetHashCode()
        {
            // Every instance is equal, so all share one hash code.
            return typeof(PrimitiveTypesStructure).GetHashCode();
        }

        #endregion
    }
}
