/*
 * Fills one titled group of level buttons and animates the group open or closed by scaling it
 * along x. Buttons are cloned from a template as needed and kept for reuse. Surplus ones are
 * hidden. Each button gets a colour per block of five and a lock flag from the last passed level.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelGroupItem : MonoBehaviour
{
    public Text text_title;

    [SerializeField]
    GameObject obj_levelitem;
    List<LevelItem> alllevelitem = new List<LevelItem>();

    public void SetValue(int idx ,CircleData[] alldata,int lastlv,GameType gameType,LevelConfigType configType)
    {
        // Chinese titles use a numeral for groups 0 to 4 and an empty string beyond that; other
        // languages show idx + 1.
        if (AppConst.CurLanguage.ToString().Contains("Chinese"))
        {
            string templv = string.Empty;
            switch (idx)
            {
                case 0: templv = "一"; break;
                case 1: templv = "二"; break;
                case 2: templv = "三"; break;
                case 3: templv = "四"; break;
                case 4: templv = "五"; break;
                default:
                    break;
            }
            text_title.text = string.Format(SingletonMono<LanguageManager>.instance.GetTextById("13"), templv);
        }
        else
        {
            text_title.text = string.Format(SingletonMono<LanguageManager>.instance.GetTextById("13"), idx + 1);
        }
        for (int i = 0; i < alldata.Length; i++)
        {
            // The list only grows: clones are made under the template's parent when more levels
            // arrive than earlier calls created.
            if (alllevelitem.Count <= i)
            {
                GameObject _item = AppConst.CreateObject(obj_levelitem.transform.parent,obj_levelitem);
                alllevelitem.Add(_item.GetComponent<LevelItem>());
            }
            alllevelitem[i].gameObject.SetActive(true);
            // i / 5 picks the colour per block of five: items 0–4 use CenterColor[0], 5–9
            // CenterColor[1]. An id above lastlv + 1 is locked, so with lastlv 3, id 4 is open and
            // id 5 locked; ids must parse as integers.
            alllevelitem[i].SetValue(alldata[i], SingletonMono<ColorData>.instance.CenterColor[i / 5],int.Parse(alldata[i].id)>lastlv+1);
        }
        for (int i = alldata.Length; i < alllevelitem.Count; i++)
        {
            alllevelitem[i].gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Collapsing to zero width on disable makes the group start hidden when re-enabled.
        transform.localScale = new Vector3(0f,1f,1f);
    }

    public void PlayClose()
    {
        // Stopping any running tween first keeps an earlier open or close from finishing on top of
        // this one.
        transform.DOKill();
        transform.DOScaleX(0, 0.5f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    public void PlayOpen()
    {
        transform.DOKill();
        // Squeezes to zero over 0.2 seconds, then widens to full over 0.3, so an open group
        // visibly reopens.
        transform.DOScaleX(0, 0.2f).OnComplete(()=> {
            transform.DOScaleX(1, 0.3f);
        });
    }
}
