/*
 * Answers whether a type, method or field is recorded; support lists decide from it.
 */
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    public interface IStructure
    {
        bool Contains(TypeDefinition typeDefinition);

        bool Contains(MethodDefinition methodDefinition);

        bool Contains(FieldDefinition fieldDefintion);
    }
}
