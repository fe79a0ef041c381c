/*
 * Plays the upgrade contract animation. After the clip length plus one second, it calls
 * controller.Prestage, plays the upgrade sound and closes itself.
 */
using UnityEngine;

public class UpgradeContractWin : UIElement
{
    public Animator Animator;

    public override void Show()
    {
        base.Show();


        float clipLength = AnimationLength();
        Invoke("OnCompleteAnimation", clipLength + 1.0f);
    }

    public void OnCompleteAnimation()
    {
        if (controller != null)
            controller.Prestage();

        SoundService.Instance.PlayFx("biz_upgrade", false);

        Hide();
    }

    /// <summary>
    /// Returns the length in seconds of the last clip in the controller's clip list, or 0 when the
    /// list is empty.
    /// </summary>
    private float AnimationLength()
    {
        float retLength = 0.0f;
        RuntimeAnimatorController animator = Animator.runtimeAnimatorController;

        for (int i=0; i<animator.animationClips.Length; i++)
        {
            retLength = animator.animationClips[i].length;
        }

        return retLength;
    }

    public override void Refresh()
    {
       
    }
    
    public override void ChangeLanauge(LanguageType type)
    {
    }

}
