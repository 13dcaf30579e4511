/*
 * Drives three tween components on bare GameObjects, moving time forward with EngineLoop.RunFrame
 * and a given delta, then checks the transform or label each one changes. Tilt turns the z Euler
 * angle into a distance from upright, so a tilt either way is measured the same.
 */
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The view effects that run on the frame loop: TweenNumber counting a label (WheelGame's
    /// jackpot), TweenShake rocking a tip, CityTeleportAnimation landing a city.
    /// </summary>
    public class EffectTests
    {
        private static float Tilt(GameObject go)
        {
            float z = go.transform.localEulerAngles.z;
            // Euler z comes in the range 0 to 360, so 350 becomes -10 and then 10; without the
            // fold, a slight tilt the other way would read as a large one.
            return Mathf.Abs(z > 180f ? z - 360f : z);
        }

        [Fact]
        public void TweenNumberCountsItsLabelToTheValue()
        {
            GameObject go = new GameObject("jackpot");
            UILabel label = go.AddComponent<UILabel>();
            TweenNumber tween = go.AddComponent<TweenNumber>();
            // From 1000 to 3000 over 1 s: 0.5 s in, the value is 2000, and at 1.1 s it is past the
            // end, so the value stops at 3000 and the tween disables itself.
            tween.set(1000, 3000, 1f);
            tween.play();

            EngineLoop.RunFrame(0.5f);
            Assert.Equal(2000, tween.Value);
            Assert.Equal("2000", label.text);

            EngineLoop.RunFrame(0.6f);
            Assert.Equal(3000, tween.Value);
            Assert.Equal("3000", label.text);
            Assert.False(tween.enabled);
        }

        [Fact]
        public void TweenShakeRocksItsObjectUntilDestroyed()
        {
            GameObject go = new GameObject("tip");
            go.AddComponent<TweenShake>();
            bool moved = false;
            // Twenty frames of 0.05 s make one second, and moved is set if any frame tilts past 1
            // degree, since a single sample could land mid-swing near upright.
            for (int i = 0; i < 20; i++)
            {
                EngineLoop.RunFrame(0.05f);
                moved |= Tilt(go) > 1f;
            }
            Assert.True(moved);

            // After destroying TweenShake and running two frames, the test expects no iTween left
            // on the object and the tilt back under 0.01 degrees.
            Object.Destroy(go.GetComponent<TweenShake>());
            EngineLoop.RunFrame(0.05f);
            EngineLoop.RunFrame(0.05f);
            Assert.Null(go.GetComponent<iTween>());
            Assert.True(Tilt(go) < 0.01f);
        }

        [Fact]
        public void CityTeleportAnimationLandsTheCityAndResetRestoresIt()
        {
            GameObject go = new GameObject("castle");
            // Start position 10, 0, 20, where the landing must end exactly.
            go.transform.localPosition = new Vector3(10f, 0f, 20f);
            CityTeleportAnimation anim = go.AddComponent<CityTeleportAnimation>();

            anim.play();
            EngineLoop.RunFrame(0.1f);
            // After 0.1 s the city is above its start height; ten more frames, 1.1 s in all, must
            // set it back exactly on its start.
            Assert.True(go.transform.localPosition.y > 0f);
            for (int i = 0; i < 10; i++)
                EngineLoop.RunFrame(0.1f);
            Assert.Equal(new Vector3(10f, 0f, 20f), go.transform.localPosition);

            // AlliedCityPlay shrinks the city instead, and reset restores the scale to one at
            // once, with no frame run.
            anim.AlliedCityPlay();
            EngineLoop.RunFrame(0.1f);
            Assert.True(go.transform.localScale.x < 1f);
            anim.reset();
            Assert.Equal(Vector3.one, go.transform.localScale);
        }
    }
}
