// Stand-in for NUnit 2's core: a named suite of tests (fixtures or other suites).
using System.Collections.Generic;

namespace NUnit.Core
{
  /// <summary>
  /// A named test; suites and fixtures are tests.
  /// </summary>
  public abstract class Test
  {
    protected Test(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }
  }

  public class TestSuite : Test
  {
    public TestSuite(string name) : base(name)
    {
    }

    public List<Test> Tests { get; } = new List<Test>();

    public void Add(Test test)
    {
      Tests.Add(test);
    }
  }

  /// <summary>
  /// The suite of one fixture class; its name is the class's full name.
  /// </summary>
  public class TestFixture : TestSuite
  {
    public TestFixture(System.Type fixtureType) : base(fixtureType.FullName)
    {
      FixtureType = fixtureType;
    }

    public System.Type FixtureType { get; private set; }
  }
}
