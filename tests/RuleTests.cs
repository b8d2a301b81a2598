/*
 * Checks with xUnit that an HP text takes its colour from its number against two thresholds, and
 * that a pool reuses pushed objects before it calls its factory.
 */
using Talrovio.GH;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Talrovio.GH.Tests
{
    public class RuleTests
    {
        [Fact]
        public void HpTextTakesTheColourOfItsValueAndShowsAnyText()
        {
            Engine.Reset();
            var text = new GameObject("HpText").AddComponent<ChangeColorText>();
            Color low = new Color(1, 0, 0), high = new Color(0, 1, 0);
            text.negativeValue = 50;
            text.positiveValue = 150;
            text.negativeColor = low;
            text.normalColor = Color.white;
            text.positiveColor = high;
            // Both bounds count as reached: 50 or less gives the low colour, 150 or more the high
            // one, and anything in between gives white.
            foreach (var (value, colour) in new[] { ("50", low), ("51", Color.white), ("149", Color.white), ("150", high), ("20", low) })
            {
                text.text = value;
                Assert.Equal(colour, text.color);
            }
            // After a non-number, the text is kept and the colour is expected to stay low, as "20"
            // left it.
            text.text = "lost";
            Assert.Equal("lost", text.text);
            Assert.Equal(low, text.color);
        }

        [Fact]
        public void PoolGivesBackAPushedObjectActiveBeforeMakingANewOne()
        {
            Engine.Reset();
            int made = 0;
            var pool = new SimplePool<Transform>(() =>
            {
                made++;
                return new GameObject("Made").transform;
            });
            var first = pool.Pop();
            pool.Push(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, pool.Pop());
            Assert.True(first.gameObject.activeSelf);
            // The pool is empty again, so this Pop calls the factory a second time.
            pool.Pop();
            Assert.Equal(2, made);
        }
    }
}
