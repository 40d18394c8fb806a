// Stands in for the TextFx library's demo manager and text effect (TextFXDemoManager, DemoEffect,
// EffectManager): no letters are animated; an effect holds its text as a UI Text does, so the host's
// screen shows it while the effect is shown, and it "plays" for a fixed time of game time.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The effects the scene holds, each with its text animation.</summary>
public class TextFXDemoManager : MonoBehaviour
{
    public DemoEffect[] m_demo_effects;
}

[Serializable]
public class DemoEffect
{
    public EffectManager m_textfx_animation;
}

/// <summary>A text and its animation: the text is shown as set; the animation plays for AnimationTime seconds.</summary>
public class EffectManager : Text
{
    public const float AnimationTime = 2f;
    float playingUntil;

    public bool Playing { get { return Time.time < playingUntil; } }

    public void SetText(string newText) { text = newText; }

    public void ResetAnimation() { playingUntil = 0; }

    public void PlayAnimation(float delay) { playingUntil = Time.time + delay + AnimationTime; }
}
