/*
 * Tests the static RCS holder: switching the active provider with activation callbacks, falling
 * back to a null provider when none is set, and a registry that keeps only one provider. TearDown
 * sets the active provider to null and calls DeregisterRCSProvider with null, and the registry
 * test expects a count of zero when it starts.
 */
using System.Collections.Generic;
using NUnit.Framework;

namespace ManagedBase.Tests
{
    [TestFixture]
    public class RCSTests
    {
        /// <summary>
        /// Records each activation and EditFile call so the tests can check which provider was
        /// called and in what order.
        /// </summary>
        private class Provider : IRCSProvider
        {
            public List<string> Calls = new List<string>();

            public override void OnActivate(bool bActive)
            {
                Calls.Add("OnActivate " + bActive);
                base.OnActivate(bActive);
            }

            public override bool EditFile(string absFile)
            {
                Calls.Add("EditFile " + absFile);
                return false;
            }
        }

        [TearDown]
        public void TearDown()
        {
            RCS.SetProvider(null);
            RCS.DeregisterRCSProvider(null);
        }

        [Test]
        public void SetProviderActivatesItAndFileCallsGoThroughIt()
        {
            Provider first = new Provider();
            Provider second = new Provider();
            RCS.SetProvider(first);
            // Setting the same provider again does not activate it a second time, and switching to
            // another deactivates the previous one with OnActivate(False).
            RCS.SetProvider(first);
            RCS.SetProvider(second);

            Assert.That(RCS.GetProvider(), Is.SameAs(second));
            Assert.That(RCS.GetProvider().EditFile("a.fx"), Is.False);
            Assert.That(first.Calls, Is.EqualTo(new[] { "OnActivate True", "OnActivate False" }));
            Assert.That(second.Calls, Is.EqualTo(new[] { "OnActivate True", "EditFile a.fx" }));
        }

        [Test]
        public void WithoutAProviderTheNullProviderAnswers()
        {
            // With no provider set, GetProvider returns a null provider that reports success for
            // every file call, and the same instance is returned on later calls.
            IRCSProvider provider = RCS.GetProvider();
            Assert.That(provider.GetName(), Is.EqualTo("NullRCProvider"));
            Assert.That(provider.GetStatus(), Is.EqualTo("NullRCProvider OK"));
            Assert.That(provider.IsInitialized(), Is.True);
            Assert.That(provider.EditFile("a.fx"), Is.True);
            Assert.That(provider.AddFile("a.fx", false), Is.True);
            Assert.That(RCS.GetProvider(), Is.SameAs(provider));
        }

        [Test]
        public void TheRegistryHoldsOneProvider()
        {
            Provider first = new Provider();
            Provider second = new Provider();
            Assert.That(RCS.GetRegisteredRCSProviderCount(), Is.EqualTo(0));
            RCS.RegisterRCSProvider(first);
            // Registering a second provider replaces the first, so the count stays 1, and any
            // index, here 5, returns it.
            RCS.RegisterRCSProvider(second);
            Assert.That(RCS.GetRegisteredRCSProviderCount(), Is.EqualTo(1));
            Assert.That(RCS.GetRegisteredRCSProvider(5), Is.SameAs(second));

            // Deregistering the first provider empties the registry even though the second one
            // held the slot, and the provider receives no calls.
            RCS.DeregisterRCSProvider(first);
            Assert.That(RCS.GetRegisteredRCSProviderCount(), Is.EqualTo(0));
            Assert.That(RCS.GetRegisteredRCSProvider(0), Is.Null);
            Assert.That(first.Calls, Is.Empty);
        }
    }
}
