/*
 * Checks an assembly against a support list. It joins the text list named by the first argument
 * with the System primitive types into one group. It then walks every instruction in each method
 * body of every type in each module of the assembly named by the second argument, and prints each
 * type, method or field operand that the group rejects next to the method that uses it. It returns
 * 1 for a wrong argument count and 0 otherwise.
 */
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace Gendarme.Flash.Framework.SupportList.Example
{
    /// <summary>
    /// Prints each type, method or field reference in an assembly's method bodies that a text
    /// support list, together with the System primitive types, does not support.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Anything but exactly two arguments stops here, before either file is opened.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- LIST ASSEMBLY");
                return 1;
            }

            SupportList supported;
            using (StreamReader list = File.OpenText(args[0]))
            {
                supported = new SupportListGroup(
                    StructureFactory.From(list).WhiteList(),
                    StructureFactory.ForPrimitiveTypes().WhiteList());
            }

            AssemblyDefinition assembly = AssemblyDefinition.ReadAssembly(args[1]);
            foreach (ModuleDefinition module in assembly.Modules)
            foreach (TypeDefinition type in module.GetTypes())
            foreach (MethodDefinition method in type.Methods.Where(m => m.HasBody))
            foreach (Instruction instruction in method.Body.Instructions)
            {
                // Operands that are not member references, such as constants, branch targets or
                // locals, become null and are skipped.
                var reference = instruction.Operand as MemberReference;
                if (reference != null && !IsSupported(supported, reference))
                    Console.WriteLine("{0}: {1}", method.FullName, reference.FullName);
            }
            return 0;
        }

        private static bool IsSupported(SupportList supported, MemberReference reference)
        {
            if (reference is TypeReference)
                return supported.IsSupported((TypeReference)reference);
            if (reference is MethodReference)
                return supported.IsSupported((MethodReference)reference);
            return supported.IsSupported((FieldReference)reference);
        }
    }
}
