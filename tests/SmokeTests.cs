using UnityEngine;
using Xunit;

namespace Tests
{
    public class SmokeTests : GameTest
    {
        [Fact]
        public void Boots()
        {
            Host.Step(5);
            Assert.Equal("X0", TextOf("GoldCount"));
            Assert.Empty(Host.errors);
        }
    }
}
