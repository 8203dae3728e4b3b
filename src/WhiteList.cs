/*
 * Treats the types and members a structure records as supported and everything else as
 * unsupported, after the base class lets filtered-out types through.
 */
namespace Gendarme.Flash.Framework.SupportList
{
    internal sealed class WhiteList : SupportList
    {
        private readonly IStructure _structure;

        public WhiteList(IStructure structure)
        {
            _structure = structure;
        }

        protected override bool CheckIsSupported(Mono.Cecil.TypeDefinition typeDefinition)
        {
            // An empty structure supports no type that the filters let through.
            return _structure.Contains(typeDefinition);
        }

        protected override bool CheckIsSupported(Mono.Cecil.MethodDefinition methodDefinition)
        {
            return _structure.Contains(methodDefinition);
        }

        protected override bool CheckIsSupported(Mono.Cecil.FieldDefinition fieldDefinition)
        {
            return _structure.Contains(fieldDefinition);
        }
    }
}
