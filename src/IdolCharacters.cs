/*
 * Drives an idol character's animation on all child Animators at once. SetData collects the clip
 * names those controllers hold and builds idle and touch lists from the group and skin names.
 * SelectAction then loops through random idle clips on a timer, and a click plays a random touch
 * clip and restarts that timer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IdolCharacters : Character
{
	private List<string> idleActions = new List<string>();

	private List<string> touchActions = new List<string>();

	private List<Animator> animators = new List<Animator>();

	public int GroupInfoID { get; private set; }

	public int SkinID { get; private set; }

	public override void Awake()
	{
		// Collected once here; SetData and PlayAnimation both rely on this list.
		animators = GetComponentsInChildren<Animator>().ToList();
	}

	public override void SetMovePosInfo(Vector3 left, Vector3 right)
	{
	}

	/// <summary>
	/// Plays a random idle clip and schedules itself again after selectActionTime. The loop stops
	/// when the idle list is empty or pending invokes are cancelled.
	/// </summary>
	public override void SelectAction()
	{
		if (idleActions != null && idleActions.Count > 0)
		{
			PlayAnimation(idleActions[Random.Range(0, idleActions.Count)]);
			Invoke("SelectAction", selectActionTime);
		}
	}

	public void PlayAnimation(string name)
	{
		if (animators != null && animators.Count > 0)
		{
			for (int i = 0; i < animators.Count; i++)
			{
				animators[i].Play(name);
			}
		}
	}

	public override void SetMoveInfo()
	{
	}

	public void PlayTouchAction()
	{
		if (touchActions != null && touchActions.Count > 0)
		{
			// Cancels the pending idle call so the touch clip gets a full selectActionTime before
			// the idle loop resumes.
			CancelInvoke();
			PlayAnimation(touchActions[Random.Range(0, touchActions.Count)]);
			Invoke("SelectAction", selectActionTime);
			SoundService.Instance.PlayFx("idol_tap");
		}
	}

	public bool SetData(IdolGroupInfo groupInfo, IdolShapeInfo skinInfo)
	{
		if (groupInfo == null)
		{
			Debug.LogWarning("Add IDol char group info error");
			return false;
		}
		touchActions.Clear();
		idleActions.Clear();
		// Collects unique clip names across all controllers, so a name joins a list only when some
		// Animator holds that clip.
		HashSet<string> animFinder = new HashSet<string>();
		if (animators != null || animators.Count > 0)
		{
			for (int i = 0; i < animators.Count; i++)
			{
				AnimationClip[] animationClips = animators[i].runtimeAnimatorController.animationClips;
				if (animationClips == null)
				{
					continue;
				}
				for (int j = 0; j < animationClips.Length; j++)
				{
					if (!animFinder.Contains(animationClips[j].name))
					{
						animFinder.Add(animationClips[j].name);
					}
				}
			}
		}
		GroupInfoID = groupInfo.ID;
		if (skinInfo == null)
		{
			SkinID = Constants.InvalidID;
		}
		else
		{
			SkinID = skinInfo.ID;
			if (animFinder.Contains(skinInfo.SkinAnimName))
			{
				idleActions.Add(skinInfo.SkinAnimName);
			}
		}
		// Idle names are DefAnimName followed by 1 to 6; touch names are InteractionAnimName
		// followed by 1 up to MaxInteractionAnimNum.
		for (int k = 0; k < 6; k++)
		{
			string idleName = groupInfo.DefAnimName + (k + 1);
			if (animFinder.Contains(idleName))
			{
				idleActions.Add(idleName);
			}
		}
		for (int l = 0; l < groupInfo.MaxInteractionAnimNum; l++)
		{
			string touchName = groupInfo.InteractionAnimName + (l + 1);
			if (animFinder.Contains(touchName))
			{
				touchActions.Add(touchName);
			}
		}
		return true;
	}

	public override void onClick()
	{
		base.onClick();
		PlayTouchAction();
	}
}
