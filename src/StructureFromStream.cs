/*
 * Parses a text description into a Structure. Input is split into blocks that each end at a line
 * reading "}"; a block's first line names the type, and each later line becomes a method signature
 * if it ends with ")" or else a field signature, with " ::" expanded to include the type's name so
 * entries match Cecil full names. Blank lines are dropped and every line is trimmed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Gendarme.Flash.Framework.SupportList
{
    internal class StructureFromStream
    {
        private readonly TextReader _stream;

        public StructureFromStream(TextReader stream)
        {
            _stream = stream;
        }

        public IStructure Create()
        {
            var structure = new Structure();

            structure.Types.AddRange(
                TypeBlocks(_stream)
                    .Select(TypeSignatureFrom)
                );

            return structure;
        }

        private static TypeSignature TypeSignatureFrom(string typeBlock)
        {
            var reader = new StringReader(typeBlock);
            // The header line is consumed here, so the loop below sees only member lines.
            var signature = new TypeSignature(TypeNameFrom(reader));
            CollectFieldAndMethodStructures(reader, signature);

            return signature;
        }

        private static void CollectFieldAndMethodStructures(TextReader reader, TypeSignature typeSignature)
        {
            string type = typeSignature.Signature;
            foreach (var line in TrimmedLines(reader).TakeWhile(IsNotBlockTerminator))
            {
                // With type "System.String", "System.Int32 ::get_Length()" becomes "System.Int32
                // System.String::get_Length()"; a line without " ::" is kept as written.
                string member = line.Replace(" ::", " " + type + "::");
                if (IsMethodSignature(member))
                    typeSignature.Methods.Add(new MethodSignature(member));
                else
                    typeSignature.Fields.Add(new FieldSignature(member));
            }
        }

        private static IEnumerable<string> TrimmedLines(TextReader reader)
        {
            while (true)
            {
                string currentLine = reader.ReadLine();

                if (currentLine == null)
                    yield break;

                currentLine = currentLine.Trim();

                if (String.IsNullOrEmpty(currentLine))
                    continue;

                yield return currentLine;
            }
        }

        private static bool IsMethodSignature(string signature)
        {
            return signature.EndsWith(")");
        }

        private static string TypeNameFrom(TextReader reader)
        {
            string text = reader.ReadLine();

            // Blocks from TypeBlocks hold at least one line, so this is not reached from Create.
            if (text == null)
                throw new ArgumentException("Invalid", "reader");

            //we just need the type name.
            int end = text.IndexOfAny(new[] { ' ', '{' });
            // "System.String {" gives "System.String"; a header with neither a space nor a brace
            // is used whole.
            return (end < 0 ? text : text.Substring(0, end)).Trim();
        }

        #region Statics

        private static IEnumerable<string> TypeBlocks(TextReader input)
        {
            StringBuilder typeBlock = new StringBuilder();

            foreach (string line in TrimmedLines(input))
            {
                // The terminator stays in the block, where TakeWhile later stops at it.
                typeBlock.AppendLine(line);
                if (!IsBlockTerminator(line))
                    continue;

                yield return typeBlock.ToString();
                typeBlock = new StringBuilder();
            }

            // Lines after the last "}" still form a final block, so an unclosed type is not lost.
            if (typeBlock.Length != 0)
                yield return typeBlock.ToString();
        }

        private static bool IsBlockTerminator(string line)
        {
            return line == "}";
        }

        private static bool IsNotBlockTerminator(string line)
        {
            return line != "}";
        }

        #endregion
    }
}
