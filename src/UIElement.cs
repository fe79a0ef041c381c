/*
 * Base for every window: keeps the owning UIManager, a name, an optional tweener and a shown flag,
 * and all elements share one static controller. Show and Hide drive the tweener and the active
 * state, and Hide also drops the element from its owner's opened-window list.
 */
using System;
using UnityEngine;

public abstract class UIElement : MonoBehaviour
{
    protected UIElement() { }

    /// <summary>
    /// Static, so setting it through any element or through UIManager.Init changes it for all
    /// elements.
    /// </summary>
    protected static UIController controller;

    protected UIManager owner;
    protected string windowName;
    public UITweener Tweener;
    protected bool showState;

    public virtual void Init(UIManager myOwner)
    {
        SetName(this.gameObject.name);
        owner = myOwner;

    }
    public void SetName(string newName)
    {
        windowName = string.Copy(newName);
    }
    public virtual string GetName()
    {
        return windowName;
    }
    public void SetController(UIController newController)
    {
        controller = newController;
    }    
    public virtual void Show()
    {
        if (Tweener != null) {
            Tweener.PlayForward ();
			Tweener.ResetToBeginning ();
        }
        showState = true;
        NGUITools.SetActive(this.gameObject, true);
    }
    public virtual void Hide()
    {
        // With a tweener the object stays active until FinishTweener sees showState false and
        // deactivates it; without one it is deactivated at once.
        if (Tweener != null) {
            Tweener.PlayReverse();
        } else {
            ForceHide ();
        }
        showState = false;

        if (owner != null && owner.OpenedWindows.Contains(this))
        {
            owner.OpenedWindows.Remove(this);
        }
    }
    public virtual void ForceHide() {
        showState = false;
        NGUITools.SetActive(this.gameObject, false);
    }
    public virtual bool IsShow()
    {
        return this.gameObject.activeInHierarchy;
    }
    abstract public void Refresh();
    abstract public void ChangeLanauge(LanguageType type);

    public virtual void FinishTweener() {
		if (showState == false) {
			NGUITools.SetActive(this.gameObject, false);
		}
    }

    public virtual void PlayButtonSound()
    {
        SoundService.Instance.PlayFx("button", false);
    }

    
}
