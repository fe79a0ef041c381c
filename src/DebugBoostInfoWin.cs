/*
 * Shows a debug panel of boost data for one floor. Each ShowNF button clears the list and calls
 * calculate with its floor number. calculate writes the overall and per-floor DPS, the profit and
 * the cooldown, then the summed active boosts for that floor and for Constants.AllFloor, then
 * every held boost aimed at that floor or at all floors. Refresh updates only the time boost
 * multiplier label.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class DebugBoostInfoWin : UIElement
{
    public UILabel FloorLabel;
    public UILabel TimeBoostLabel;
    
    public UITextList TextList;

    /// <summary>
    /// One buffer is reused for every line. Each line empties it with Remove before formatting, so
    /// no text carries over from the previous line.
    /// </summary>
    private StringBuilder strBuffer = new StringBuilder(1024);

    public override void Init(UIManager myOwner)
    {
        base.Init(myOwner);
        TextList.Clear();
    }

    public override void Refresh()
    {
        // Leaves the label unchanged when the controller or the current building is missing.
        if (controller == null)
            return;

        if (controller.GetCurrentBuilding() == null)
            return;

        TimeBoostLabel.text = controller.GetCurrentBuilding().Stat.TimeBoostAmountMulti.ToString();
    }

    /// <summary>
    /// If the floor has no data, the method returns with the list cleared and FloorLabel still
    /// showing the previous floor. Unlike Refresh, it does not check the controller or the current
    /// building for null, so both must exist when a floor button is pressed.
    /// </summary>
    private void calculate(int floor)
    {
        TextList.Clear();

        var floorData = controller.GetFloor(floor);
        if (floorData == null)
            return;

        FloorLabel.text = floor.ToString() + "층";

        var stat = controller.GetStat();
        var mgr = controller.GetBoostManagerForDebug();

        strBuffer.Remove(0, strBuffer.Length);
        // GetDPS with no argument gives the whole-building value, and GetDPS(floor) gives the
        // value for this floor only.
        strBuffer.AppendFormat("ALLDPS = {0}", controller.GetCurrentBuilding().GetDPS());
        TextList.Add(strBuffer.ToString());

        strBuffer.Remove(0, strBuffer.Length);
        strBuffer.AppendFormat("DPS = {0}", controller.GetCurrentBuilding().GetDPS(floor));
        TextList.Add(strBuffer.ToString());

        strBuffer.Remove(0, strBuffer.Length);
        strBuffer.AppendFormat("profit = {0}", floorData.Gainer.Profit);
        TextList.Add(strBuffer.ToString());

        strBuffer.Remove(0, strBuffer.Length);
        strBuffer.AppendFormat("Cooltime = {0}", floorData.Gainer.CoolTime);
        TextList.Add(strBuffer.ToString());
        
        // The four base lines are already written at this point. A missing stat or boost manager
        // therefore still shows them, followed by the error line.
        if (stat == null || mgr == null)
        {
            TextList.Add("mgr error");
            return;
        }

        var activeBoosts = mgr.GetBoostsForDebug();
        var holdingBoosts = stat.GetBoostsForDebug();
        if (activeBoosts == null || holdingBoosts == null)
        {
            TextList.Add("boosts error");
            return;
        }

        // A floor key with an empty map prints the "none" line, but a floor with no key prints
        // nothing for this section. The all-floor section below prints its own fallback line in
        // both cases.
        if (activeBoosts.ContainsKey(floor))
        {
            if (activeBoosts[floor].Count > 0)
            {
                TextList.Add("부스트 합산 정보 ...");

                var enumer = activeBoosts[floor].GetEnumerator();
                while (enumer.MoveNext())
                {
                    strBuffer.Remove(0, strBuffer.Length);
                    strBuffer.AppendFormat("{0}: Activated  val {1}", enumer.Current.Key.ToString(), enumer.Current.Value.ToString());
                    TextList.Add(strBuffer.ToString());
                }
            }
            else
            {
                TextList.Add("부스트 합산 정보 없음...");
            }
         }
      

        if (activeBoosts.ContainsKey(Constants.AllFloor))
        {
            TextList.Add("[All floor] 부스트 합산 정보 .");

            var enumer = activeBoosts[Constants.AllFloor].GetEnumerator();
            while (enumer.MoveNext())
            {
                strBuffer.Remove(0, strBuffer.Length);
                strBuffer.AppendFormat("{0}: rate {1} ", enumer.Current.Key.ToString(), enumer.Current.Value.ToString());
                TextList.Add(strBuffer.ToString());
            }
        }
        else
        {
            TextList.Add("[전역] 부스트 합산 정보 없음.");
        }

        TextList.Add("-------------------------");
        TextList.Add("부스트 디테일 정보--");

        strBuffer.Remove(0, strBuffer.Length);

        // The holding collection maps each key to a set of held boosts. A boost is listed only
        // when its TargetFloor equals the floor or Constants.AllFloor; for floor 3, a boost
        // targeting floor 5 is skipped. The buffer is emptied before the filter, so a skipped
        // entry leaves no text behind.
        var holdingsEnum = holdingBoosts.GetEnumerator();
        while(holdingsEnum.MoveNext())
        {
            if (holdingsEnum.Current.Value.Count > 0)
            {
                var holdingEnum = holdingsEnum.Current.Value.GetEnumerator();

                while (holdingEnum.MoveNext())
                {
                    strBuffer.Remove(0, strBuffer.Length);

                    if (holdingEnum.Current.Value.TargetFloor != floor && holdingEnum.Current.Value.TargetFloor != Constants.AllFloor)
                        continue;
                    
                    strBuffer.AppendFormat("{0} : targetfloor {1} : level {2} : infotableID {3} ", holdingsEnum.Current.Key.ToString(),
                        holdingEnum.Current.Value.TargetFloor,
                        holdingEnum.Current.Value.Level,
                        holdingEnum.Current.Value.TableID);

                    TextList.Add(strBuffer.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Clears the list before calling calculate, which clears it again. Show1F through Show10F
    /// differ only in the floor number.
    /// </summary>
    public void Show1F()
    {
        TextList.Clear();
        calculate(1);
    }

    public void Show2F()
    {
        TextList.Clear();
        calculate(2 );
    }

    public void Show3F()
    {
        TextList.Clear();
        calculate(3);
    }

    public void Show4F()
    {
        TextList.Clear();
        calculate(4);
    }

    public void Show5F()
    {
        TextList.Clear();
        calculate(5);
    }

    public void Show6F()
    {
        TextList.Clear();
        calculate(6);
    }

    public void Show7F()
    {
        TextList.Clear();
        calculate(7);
    }

    public void Show8F()
    {
        TextList.Clear();
        calculate(8);
    }

    public void Show9F()
    {
        TextList.Clear();
        calculate(9);
    }

    public void Show10F()
    {
        TextList.Clear();
        calculate(10);
    }

    public override void ChangeLanauge(LanguageType type)
    {
        if (controller == null)
            return;

        controller.GetStringInfoText(0);
    }
}
