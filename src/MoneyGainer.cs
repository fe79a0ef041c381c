/*
 * Cooldown timer for a repeating profit. StartCoolTime arms RemainTime from CoolTime, and
 * UpdateLogic counts it down. Once it reaches 0, UpdateLogic calls the completion callback on
 * every update until the timer is armed again.
 */
using System;

public class MoneyGainer
{
	private Action CoolTimeComplete;

	public float CoolTime { get; private set; }

	public double Profit { get; private set; }

	public float RemainTime { get; private set; }

	public void Init(float coolTime, double profit, Action coolTimeCompleteCallback)
	{
		CoolTime = coolTime;
		Profit = profit;
		CoolTimeComplete = coolTimeCompleteCallback;
	}

	public void SetCoolTimeComplete(Action coolTimeCompleteCallback)
	{
		CoolTimeComplete = coolTimeCompleteCallback;
	}

	public void SetInfo(float newCoolTime, double newProfit)
	{
		CoolTime = newCoolTime;
		Profit = newProfit;
		// A shorter cooldown caps the time left: RemainTime 8 with a new CoolTime of 5 becomes 5.
		if (CoolTime < RemainTime)
		{
			RemainTime = CoolTime;
		}
	}

	public void Clear()
	{
		CoolTimeComplete = null;
		CoolTime = float.MaxValue;
		Profit = 0.0;
	}

	public void StartCoolTime()
	{
		RemainTime = CoolTime;
	}

	public void SetRemainTime(float remainTime)
	{
		RemainTime = remainTime;
	}

	public void UpdateLogic(float elapsedTime)
	{
		if (CanGain())
		{
			if (CoolTimeComplete != null)
			{
				CoolTimeComplete();
			}
		}
		else
		{
			RemainTime -= elapsedTime;
			if (RemainTime < 0f)
			{
				RemainTime = 0f;
			}
		}
	}

	public bool CanGain()
	{
		// A Profit equal to InvalidProfit blocks gaining regardless of time.
		if (Profit == Constants.InvalidProfit)
		{
			return false;
		}
		return RemainTime <= 0f;
	}
}
