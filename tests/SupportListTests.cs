/*
 * Tests the support list library against the compiled Fixtures types, which are read back from
 * this test assembly with Mono.Cecil. Text lists and recorded assemblies both become structures of
 * type signatures holding field and method signatures. White lists, black lists, inclusion filters
 * and groups are then judged on definitions and on hand-built references. Module, Sample and Inner
 * are loaded once and shared by every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Xunit;

namespace Gendarme.Flash.Framework.SupportList.Tests
{
    public class SupportListTests
    {
        // Two blocks: a blank line inside the first, and the last one left unclosed.
        private const string List =
            "Fixtures.Sample {\n" +
            "    System.Int32 ::Count\n" +
            "    System.Int32 ::Get()\n" +
            "\n" +
            "    System.Void ::System.IDisposable.Dispose()\n" +
            "}\n" +
            "Fixtures.Other {\n" +
            "    System.Void ::Run()\n";

        /// <summary>
        /// The module is this test assembly itself, so the Fixtures classes come back as Cecil
        /// definitions.
        /// </summary>
        private static readonly ModuleDefinition Module =
            AssemblyDefinition.ReadAssembly(typeof(Fixtures.Sample).Assembly.Location).MainModule;

        private static readonly TypeDefinition Sample = Module.GetType("Fixtures.Sample");
        /// <summary>
        /// Cecil joins a nested type to its declaring type with '/', not '.'.
        /// </summary>
        private static readonly TypeDefinition Inner = Module.GetType("Fixtures.Sample/Inner");

        private static MethodDefinition Method(TypeDefinition type, string name)
        {
            // Single throws unless exactly one member has the name, so overloads would break these
            // helpers.
            return type.Methods.Single(m => m.Name == name);
        }

        private static FieldDefinition Field(TypeDefinition type, string name)
        {
            return type.Fields.Single(f => f.Name == name);
        }

        private static List<TypeSignature> Types(IStructure structure)
        {
            // Reaches into the concrete Structure; the cast throws if a factory method returns
            // another IStructure.
            return ((Structure)structure).Types;
        }

        [Fact]
        public void TextListIsReadBlockByBlock()
        {
            // Member lines start with "::" alone, and parsing puts the enclosing type in front, so
            // "System.Int32 ::Count" becomes "System.Int32 Fixtures.Sample::Count". The blank line
            // is skipped, and the unclosed last block still yields Fixtures.Other.
            var types = Types(StructureFactory.From(List));

            Assert.Equal(new[] { "Fixtures.Sample", "Fixtures.Other" }, types.Select(t => t.Signature));
            // "Count" has no parentheses and lands among fields, while "Get()" and the Dispose
            // line land among methods.
            Assert.Equal(new[] { "System.Int32 Fixtures.Sample::Count" }, types[0].Fields.Select(f => f.Signature));
            Assert.Equal(new[] { "System.Int32 Fixtures.Sample::Get()", "System.Void Fixtures.Sample::System.IDisposable.Dispose()" },
                         types[0].Methods.Select(m => m.Signature));
            Assert.Equal(new[] { "System.Void Fixtures.Other::Run()" }, types[1].Methods.Select(m => m.Signature));
            // The string and TextReader overloads give structures that compare equal.
            Assert.Equal(StructureFactory.From(List), StructureFactory.From(new StringReader(List)));
        }

        [Fact]
        public void NullSourcesAreRejected()
        {
            // The casts pick each overload of From.
            Assert.Throws<ArgumentNullException>(() => StructureFactory.From((string)null));
            Assert.Throws<ArgumentNullException>(() => StructureFactory.From((TextReader)null));
            Assert.Throws<ArgumentNullException>(() => StructureFactory.From((AssemblyDefinition)null));
        }

        [Fact]
        public void AssemblyIsRecordedTypeByType()
        {
            var types = Types(StructureFactory.From(Module.Assembly));

            // The module pseudo-type is left out when an assembly is recorded.
            Assert.DoesNotContain(types, t => t.Signature == "<Module>");
            var sample = types.Single(t => t.Signature == "Fixtures.Sample");
            Assert.Equal(new[] { "System.Int32 Fixtures.Sample::Count" }, sample.Fields.Select(f => f.Signature));
            // Contains rather than Equal, because the class also has a constructor the compiler
            // adds.
            Assert.Contains(sample.Methods, m => m.Signature == "System.Int32 Fixtures.Sample::Get()");
            Assert.Equal(new[] { "System.String Fixtures.Sample/Inner::Name" },
                         types.Single(t => t.Signature == "Fixtures.Sample/Inner").Fields.Select(f => f.Signature));
        }

        [Fact]
        public void BuiltInStructures()
        {
            Assert.False(StructureFactory.Empty().Contains(Sample));

            var primitives = StructureFactory.ForPrimitiveTypes();
            // Resolving the type system's String reaches the core library's definition. Primitives
            // accept it and its members, but not Fixtures.String, which shares only the simple
            // name, and not System.Math.
            TypeDefinition systemString = Module.TypeSystem.String.Resolve();
            Assert.True(primitives.Contains(systemString));
            Assert.True(primitives.Contains(Method(systemString, "get_Length")));
            Assert.True(primitives.Contains(Field(systemString, "Empty")));
            Assert.False(primitives.Contains(Module.GetType("Fixtures.String")));
            Assert.False(primitives.Contains(Module.ImportReference(typeof(Math)).Resolve()));
        }

        [Fact]
        public void WhiteListSupportsOnlyWhatItLists()
        {
            var list = StructureFactory.From(List).WhiteList();

            Assert.True(list.IsSupported(Sample));
            // Inner is not listed, and a white list supports only listed types and members, so
            // Inner and the unlisted constructor fail.
            Assert.False(list.IsSupported(Inner));
            Assert.True(list.IsSupported(Method(Sample, "Get")));
            Assert.False(list.IsSupported(Method(Sample, ".ctor")));
            Assert.True(list.IsSupported(Field(Sample, "Count")));
            Assert.False(list.IsSupported(Field(Inner, "Name")));
        }

        [Fact]
        public void ListedExplicitInterfaceMemberAlsoMatchesThePlainName()
        {
            var list = StructureFactory.From(List).WhiteList();

            // The list names "System.IDisposable.Dispose()", yet the plain Dispose method matches.
            // A signature with no interface prefix keeps its loose form unchanged.
            Assert.True(list.IsSupported(Method(Sample, "Dispose")));
            Assert.Equal("System.Int32 Fixtures.Sample::Get()", new MethodSignature("System.Int32 Fixtures.Sample::Get()").LooseSignature);
        }

        [Fact]
        public void ReferencesAreJudgedByWhatTheyResolveTo()
        {
            var list = StructureFactory.From(List).WhiteList();
            // These references are scoped to this module, so they resolve to the Fixtures
            // definitions and are judged like them.
            var sample = new TypeReference("Fixtures", "Sample", Module, Module);
            var other = new TypeReference("Fixtures", "Other", Module, Module);

            Assert.True(list.IsSupported(sample));
            // Fixtures.String resolves but is not listed, so it is rejected.
            Assert.False(list.IsSupported(new TypeReference("Fixtures", "String", Module, Module)));
            Assert.True(list.IsSupported(new MethodReference("Get", Module.TypeSystem.Int32, sample) { HasThis = true }));
            Assert.False(list.IsSupported(new MethodReference(".ctor", Module.TypeSystem.Void, sample) { HasThis = true }));
            Assert.True(list.IsSupported(new FieldReference("Count", Module.TypeSystem.Int32, sample)));
            Assert.False(list.IsSupported(new FieldReference("Value", Module.TypeSystem.Int32, other)));

            // Scoped to this module, which does not define it: nothing to resolve to.
            var missing = new TypeReference("Fixtures", "Missing", Module, Module);
            // A reference that resolves to nothing is supported, and so are the method and field
            // references declared on it.
            Assert.True(list.IsSupported(missing));
            Assert.True(list.IsSupported(new MethodReference("Get", Module.TypeSystem.Int32, missing) { HasThis = true }));
            Assert.True(list.IsSupported(new FieldReference("Count", Module.TypeSystem.Int32, missing)));
        }

        [Fact]
        public void BlackListDeniesWhatItLists()
        {
            var list = StructureFactory.From(List).BlackList();

            // A black list inverts the test: listed entries, including Dispose through its loose
            // match, are denied, and everything unlisted passes. An empty black list supports
            // anything.
            Assert.False(list.IsSupported(Sample));
            Assert.True(list.IsSupported(Inner));
            Assert.False(list.IsSupported(Method(Sample, "Get")));
            Assert.False(list.IsSupported(Method(Sample, "Dispose")));
            Assert.True(list.IsSupported(Method(Sample, ".ctor")));
            Assert.False(list.IsSupported(Field(Sample, "Count")));
            Assert.True(list.IsSupported(Field(Inner, "Name")));
            Assert.True(StructureFactory.Empty().BlackList().IsSupported(Sample));
        }

        [Fact]
        public void TypesThatAnyFilterRejectsAreSupported()
        {
            var list = StructureFactory.Empty().WhiteList();
            // A type that any inclusion filter rejects counts as supported, together with its
            // members, whatever the list says. The second filter rejects Sample. Inner passes both
            // filters and falls back on the empty white list.
            list.AddTypeInclusionFilter(t => true);
            list.AddTypeInclusionFilter(t => t.Name != "Sample");

            Assert.True(list.IsSupported(Sample));
            Assert.True(list.IsSupported(Method(Sample, "Get")));
            Assert.True(list.IsSupported(Field(Sample, "Count")));
            Assert.False(list.IsSupported(Inner));
        }

        [Fact]
        public void GroupSupportsWhatAnyOfItsListsSupports()
        {
            // An empty group supports nothing. After Add it supports whatever any member list
            // supports, and Clear brings it back to supporting nothing.
            var group = new SupportListGroup();
            Assert.False(group.IsSupported(Sample));

            group.Add(new List<SupportList> { StructureFactory.Empty().WhiteList(), StructureFactory.From(List).WhiteList() });
            Assert.True(group.IsSupported(Sample));
            Assert.True(group.IsSupported(Method(Sample, "Get")));
            Assert.True(group.IsSupported(Field(Sample, "Count")));
            Assert.False(group.IsSupported(Inner));

            group.Clear();
            Assert.False(group.IsSupported(Sample));
        }

        [Fact]
        public void StructuresCompareByContent()
        {
            // Equality goes by content, so recording the same assembly twice, or parsing the same
            // text twice, gives equal structures.
            IStructure recorded = StructureFactory.From(Module.Assembly);
            Assert.Equal(StructureFactory.From(List), StructureFactory.From(List));
            Assert.Equal(recorded, StructureFactory.From(Module.Assembly));

            TypeSignature other = Types(recorded).Single(t => t.Signature == "Fixtures.Other");
            // The text block matches the recorded Fixtures.Other only with members in the same
            // order. Swapping Run and .ctor makes the signatures unequal.
            Assert.Equal(other, Types(StructureFactory.From(
                "Fixtures.Other {\n System.Int32 ::Value\n System.Void ::Run()\n System.Void ::.ctor()\n}")).Single());
            Assert.NotEqual(other, Types(StructureFactory.From(
                "Fixtures.Other {\n System.Int32 ::Value\n System.Void ::.ctor()\n System.Void ::Run()\n}")).Single());
        }

        [Fact]
        public void EqualStructuresHashAlike()
        {
            var set = new HashSet<IStructure>
            {
                StructureFactory.From(List), StructureFactory.From(List),
                StructureFactory.From(Module.Assembly), StructureFactory.From(Module.Assembly),
                StructureFactory.ForPrimitiveTypes(), StructureFactory.ForPrimitiveTypes()
            };

            // Six structures with three distinct contents give three entries, which holds only if
            // equal structures also hash alike.
            Assert.Equal(3, set.Count);
        }
    }
}
