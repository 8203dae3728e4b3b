/*
 * Wraps a structure in a new whitelist or blacklist; each call builds a separate list with no
 * filters.
 */
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    public static class StructureExtensions
    {
        public static SupportList WhiteList(this IStructure self)
        {
            return new WhiteList(self);
        }

        public static SupportList BlackList(this IStructure self)
        {
            return new BlackList(self);
        }
    }
}
