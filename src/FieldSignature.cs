/*
 * Tags a signature as a field's; equality compares only its text.
 */
namespace Gendarme.Flash.Framework.SupportList
{
    public class FieldSignature : MemberSignature
    {
        public FieldSignature()
        {
        }

        public FieldSignature(string signature) : base(signature)
        {
        }
    }
}
