/*
 * Records every type an assembly's modules declare, with their fields and methods, as signatures
 * built from Cecil full names, so the result matches those members exactly under Structure's
 * lookups. Types are walked depth first, each before its nested types, and all land in one flat
 * list. The iterators are lazy and run only as Create adds their output.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    internal class StructureFromAssembly
    {
        private readonly AssemblyDefinition _assemblyDefinition;

        public StructureFromAssembly(AssemblyDefinition assemblyDefinition)
        {
            _assemblyDefinition = assemblyDefinition;
        }

        public IStructure Create()
        {
            var structure = new Structure();
            foreach (ModuleDefinition module in _assemblyDefinition.Modules)
            {
                // Modules are read in the order the assembly lists them; the same type name in two
                // modules gives two entries.
                structure.Types.AddRange(TypeSignaturesFrom(module));
            }
            return structure;
        }

        private static IEnumerable<TypeSignature> TypeSignaturesFrom(ModuleDefinition moduleDefinition)
        {
            return moduleDefinition.Types.SelectMany(TypeSignaturesFrom);
        }

        private static IEnumerable<TypeSignature> TypeSignaturesFrom(TypeDefinition typeDefinition)
        {
            // The "<Module>" pseudo-type gets no entry, but its nested types are still visited
            // below.
            if (!IsModuleType(typeDefinition))
                yield return TypeSignatureFrom(typeDefinition);

            if (!typeDefinition.HasNestedTypes)
                yield break;

            // Nested types are not in a module's Types list, so this recursion is what reaches
            // them, at any depth.
            foreach (TypeSignature typeSignature in typeDefinition.NestedTypes.SelectMany(TypeSignaturesFrom))
                yield return typeSignature;
        }

        private static bool IsModuleType(TypeDefinition typeDefinition)
        {
            return typeDefinition.FullName == "<Module>";
        }

        private static TypeSignature TypeSignatureFrom(TypeDefinition typeDefinition)
        {
            var signature = new TypeSignature(typeDefinition.FullName);
            // Fields are added before methods, each in the order Cecil gives, which matters to
            // TypeSignature equality.
            signature.Fields.AddRange(FieldSignaturesFrom(typeDefinition));
            signature.Methods.AddRange(MethodSignaturesFrom(typeDefinition));
            return signature;
        }

        private static IEnumerable<MethodSignature> MethodSignaturesFrom(TypeDefinition typeDefinition)
        {
            // A type with no methods yields nothing without touching its Methods collection.
            if (!typeDefinition.HasMethods)
                yield break;

            foreach (MethodDefinition methodDefinition in typeDefinition.Methods)
            {
                yield return MethodSignatureFrom(methodDefinition);
            }
        }

        private static MethodSignature MethodSignatureFrom(MethodDefinition methodDefinition)
        {
            return new MethodSignature(methodDefinition.FullName);
        }

        private static IEnumerable<FieldSignature> FieldSignaturesFrom(TypeDefinition typeDefinition)
        {
            if (!typeDefinition.HasFields)
                yield break;

            foreach (FieldDefinition fieldDefinition in typeDefinition.Fields)
            {
                yield return FieldSignatureFrom(fieldDefinition);
            }
        }

        private static FieldSignature FieldSignatureFrom(FieldDefinition fieldDefinition)
        {
            return new FieldSignature(fieldDefinition.FullName);
        }
    }
}
