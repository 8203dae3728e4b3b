/*
 * Builds structures from text, from a loaded assembly, or as two fixed cases; each source argument
 * is checked for null before any reading starts.
 */
using System;
using System.IO;
using Mono.Cecil;

namespace Gendarme.Flash.Framework.SupportList
{
    public class StructureFactory
    {
        public StructureFactory()
        { }

        public static IStructure From(TextReader stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            return new StructureFromStream(stream).Create();
        }

        public static IStructure From(string data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // The text is read the same way as a reader's.
            return new StructureFromStream(new StringReader(data)).Create();
        }

        public static IStructure From(AssemblyDefinition assemblyDefinition)
        {
            if (assemblyDefinition == null)
                throw new ArgumentNullException("assemblyDefinition");

            return new StructureFromAssembly(assemblyDefinition).Create();
        }

        public static IStructure Empty()
        {
            // Contains nothing, so as a whitelist it supports only filtered-out types and as a
            // blacklist everything.
            return new Structure();
        }

        public static IStructure ForPrimitiveTypes()
        {
            return new PrimitiveTypesStructure();
        }
    }
}
