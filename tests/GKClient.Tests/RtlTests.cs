using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Right-to-left text as the views show it through GKRTL: Arabic letters joined (lam and alef
    /// as one ligature) and laid out in visual order, a Latin word kept as it reads.
    /// </summary>
    public class RtlTests
    {
        [Fact]
        public void ArabicIsJoinedAndReversedWhileLatinKeepsItsOrder()
        {
            // seen + lam-alef + meem: initial seen, final lam-alef, isolated meem, right to left
            Assert.Equal("\uFEE1\uFEFC\uFEB3", GKRTL.Convert("\u0633\u0644\u0627\u0645"));
            // "Hello marhaba": the Arabic word (final alef, medial beh, initial hah, final reh,
            // initial meem) comes first on screen, then the space, then the Latin word
            Assert.Equal("\uFE8E\uFE92\uFEA3\uFEAE\uFEE3 Hello", GKRTL.Convert("Hello \u0645\u0631\u062D\u0628\u0627"));
        }
    }
}
