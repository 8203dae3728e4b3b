// Small types that the tests read back with Mono.Cecil.
namespace Fixtures
{
    public class Sample
    {
        public int Count;

        public int Get()
        {
            return Count;
        }

        public void Dispose()
        {
        }

        public class Inner
        {
            public string Name;
        }
    }

    public class Other
    {
        public int Value;

        public void Run()
        {
        }
    }

    public class String
    {
    }
}
