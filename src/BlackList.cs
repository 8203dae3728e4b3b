/*
 * Treats the types and members a structure records as unsupported and everything else as
 * supported, the inverse of the whitelist; the base class's filters decide first.
 */
namespace Gendarme.Flash.Framework.SupportList
{

    internal sealed class BlackList : SupportList
    {
        private readonly IStructure _structure;

        public BlackList(IStructure structure)
        {
            _structure = structure;
        }

        protected override bool CheckIsSupported(Mono.Cecil.TypeDefinition typeDefinition)
        {
            // A structure with no types makes every type supported here.
            return !_structure.Contains(typeDefinition);
        }

        protected override bool CheckIsSupported(Mono.Cecil.MethodDefinition methodDefinition)
        {
            return !_structure.Contains(methodDefinition);
        }

        protected override bool CheckIsSupported(Mono.Cecil.FieldDefinition fieldDefinition)
        {
            return !_structure.Contains(fieldDefinition);
        }
    }
}
