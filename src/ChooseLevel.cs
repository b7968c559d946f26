/*
 * Shows one game mode's levels in groups of twenty for the chosen difficulty. Group objects are
 * cloned from a template when needed and reused on later calls. SetValue takes the level data and
 * the last passed level from ConfigControl and hands each group its slice. Groups beyond the
 * current count play their close animation. OnClickedConfigType switches the difficulty and
 * rebuilds the list for the same mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mode's level list in groups of 20, for the chosen difficulty.
/// </summary>
public class ChooseLevel : MonoBehaviour
{
    [SerializeField]
    GameObject obj_levelgroup;
    List<LevelGroupItem> alllevelgroup = new List<LevelGroupItem>();

    GameType gametype;
    LevelConfigType configtype = LevelConfigType.Nomal;

    public void SetValue(GameType type)
    {
        gametype = type;
        List<CircleData> alldata = SingletonMono<ConfigControl>.instance.GetCircleValue(type, configtype);
        int lastlv = SingletonMono<ConfigControl>.instance.GetLastPassLevel(type, configtype);
        // Ceiling division: 41 levels give 3 groups, holding 20, 20 and 1 levels.
        int groupnum = (alldata.Count + 19) / 20;
        for (int i = 0; i < groupnum; i++)
        {
            // Groups are cloned from the template only as needed, like LevelGroupItem's buttons.
            if (alllevelgroup.Count <= i)
            {
                GameObject _item = AppConst.CreateObject(obj_levelgroup.transform.parent, obj_levelgroup);
                alllevelgroup.Add(_item.GetComponent<LevelGroupItem>());
            }
            alllevelgroup[i].gameObject.SetActive(true);
            // The last slice can be shorter; for 41 levels, group 2 gets GetRange(40, 1).
            alllevelgroup[i].SetValue(i, alldata.GetRange(i * 20, System.Math.Min(20, alldata.Count - i * 20)).ToArray(), lastlv, type, configtype);
            alllevelgroup[i].PlayOpen();
        }
        for (int i = groupnum; i < alllevelgroup.Count; i++)
        {
            alllevelgroup[i].PlayClose();
        }
    }

    public LevelConfigType GetLevelConfigType()
    {
        return configtype;
    }

    public void ResetLevelConfigType()
    {
        configtype = LevelConfigType.Nomal;
    }

    /// <summary>
    /// The difficulty buttons: 0 normal, 1 hard.
    /// </summary>
    public void OnClickedConfigType(int type)
    {
        configtype = (LevelConfigType)type;
        SetValue(gametype);
    }
}
