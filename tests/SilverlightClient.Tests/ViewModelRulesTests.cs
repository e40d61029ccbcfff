/*
 * Checks BaseViewModel's property access by name: WriteProperty turns the string "5" into an int,
 * and a name that does not exist throws NullReferenceException. It also checks that a cloned
 * UserContext keeps its fields but can change apart from the original.
 */
using System;
using PortableLibrary;
using PortableLibrary.Common;
using Xunit;

namespace SilverlightClient.Tests
{
    public class ViewModelRulesTests
    {
        private class Counter : BaseViewModel
        {
            public int Count { get; set; }
        }

        [Fact]
        public void PropertiesConvertAndClonesStandApart()
        {
            Counter counter = new Counter();
            counter.WriteProperty("Count", "5", typeof(int));
            Assert.Equal(5, counter.LoadProperty("Count"));
            Assert.Throws<NullReferenceException>(() => counter.LoadProperty("Missing"));

            UserContext original = new UserContext { Username = "u", Email = "e@x", Role = "User" };
            UserContext copy = original.Clone();
            copy.Email = "changed@x";
            Assert.Equal("e@x", original.Email);
            Assert.Equal("u", copy.Username);
        }
    }
}
