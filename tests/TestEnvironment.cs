using System;
using System.IO;
using Xunit;

namespace CalviVel.Tests
{
    /// <summary>
    /// Points the application-data folder (XDG_CONFIG_HOME under Mono) at a fresh temporary
    /// folder before DataConnection is first used, and runs from the test output folder, where
    /// the shipped data/ and sounds/ lie. Every test class joins this one collection, so the
    /// models' static state is never used by two tests at once.
    /// </summary>
    public class TestEnvironment
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "calvivel-tests-" + Guid.NewGuid().ToString("N"));

        public TestEnvironment()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }
    }

    [CollectionDefinition("models")]
    public class ModelsCollection : ICollectionFixture<TestEnvironment>
    {
    }
}
