/*
 * Checks that NZString joins a list into JSON array text and a string-keyed dictionary into JSON
 * object text, and that a null list gives an empty string rather than "[]".
 */
using System.Collections.Generic;
using Valrinor.Common;
using Xunit;

namespace Game.Tests
{
    public class BuildTests
    {
        [Fact]
        public void SdkJoinsListAndDictionaryIntoJsonText()
        {
            Assert.Equal("[1,2,3]", NZString.GetStringFromList(new List<int> { 1, 2, 3 }));
            Assert.Equal(string.Empty, NZString.GetStringFromList<int>(null));
            Assert.Equal("{\"a\":1,\"b\":2}", NZString.GetStringFromDictionary(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }));
        }
    }
}
