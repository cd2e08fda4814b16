/*
 * Passes animator integer and trigger parameters on to every body's Animator at once, through the
 * one instance Awake stores in animCon.
 */
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
    public static AnimatorController animCon;

    // ボディごとのAnimator（Manager.Start で取得）
    public Animator[] animators;

    void Awake()
    {
        animCon = this;
    }

    // "parameter,value" e.g. "animation,18"
    public void SetInt(string param)
    {
        string[] s = param.Split(',');
        // The text after the comma goes through int.Parse, so "animation,18" sets animation to 18
        // on each Animator, and text with no comma throws here.
        int value = int.Parse(s[1]);
        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i] != null)
            {
                animators[i].SetInteger(s[0], value);
            }
        }
    }

    // e.g. "emo3"
    public void SetTrigger(string param)
    {
        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i] != null)
            {
                animators[i].SetTrigger(param);
            }
        }
    }
}
