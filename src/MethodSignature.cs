namespace Gendarme.Flash.Framework.SupportList
{
    public class MethodSignature : MemberSignature
    {
        public MethodSignature()
        {
        }

        public MethodSignature(string signature) : base(signature)
        {
        }

        public string LooseSignature
        {
            get
            {
                // Assumes the "Return Type::Name(args)" form; a signature without "::" or "("
                // throws here.
                int typeDefSeparator = Signature.IndexOf("::");
                int parametersStart = Signature.IndexOf("(");
                // Drops what precedes the method name's last dot, as an explicit interface member
                // has it: "System.Void A.B::I.M()" becomes "System.Void A.B::M()". A name with no
                // such dot, ".ctor" among them, is kept whole.
                int typeSeparator = Signature.LastIndexOf(".", parametersStart);
                if (typeSeparator <= typeDefSeparator + 2)
                    typeSeparator = typeDefSeparator + 1;
                return Signature.Substring(0, typeDefSeparator) + "::" + Signature.Substring(typeSeparator + 1);
            }
        }
    }
}
