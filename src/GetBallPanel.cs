/*
 * Shows the ball count, the countdown to the next free ball and an ad gift button. On enable it
 * refreshes the shop award type and every display. While enabled it listens to PlayerData's ball
 * and timer events. The gift click repeats the checks behind the countdown text: no claims left,
 * still waiting, or ready to claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetBallPanel : MonoBehaviour
{
    public GameObject obj_gift;
    public Text text_num;
    public Text text_countdown;
    public Animator animator_gift;

    private void OnDisable()
    {
        // Removing both static-event handlers keeps a hidden panel from updating and stops
        // OnEnable from adding them twice.
        PlayerData.eventUpdateBall -= PlayerData_eventUpdateBall;
        PlayerData.eventUpdateGetBallTime -= PlayerData_eventUpdateGetBallTime;
    }
    private void OnEnable()
    {
        // Refreshes the shop award flag first, since UpdateGift below reads awardtype_shop.
        SingletonMono<GameADManager>.instance.UpdateAwardtypeShop();
        UpdateBallNum();
        UpdateBallText();
        UpdateGift();
        PlayerData.eventUpdateBall += PlayerData_eventUpdateBall;
        PlayerData.eventUpdateGetBallTime += PlayerData_eventUpdateGetBallTime;
    }

    private void PlayerData_eventUpdateGetBallTime()
    {
        UpdateBallText();
        UpdateGift();
    }

    private void PlayerData_eventUpdateBall()
    {
        UpdateBallNum();
    }

    void UpdateBallNum()
    {
        // Each display checks its own reference, so layouts that leave out the count, timer or
        // gift still work.
        if (text_num != null)
        {
            text_num.text = string.Format("{0}", SingletonMono<ConfigControl>.instance.GetBallNum());
        }
    }

    void UpdateBallText()
    {
        if (text_countdown != null)
        {
            if (SingletonMono<ConfigControl>.instance.CanGetBall())
            {
                int countdown = SingletonMono<ConfigControl>.instance.GetNeedTime();
                // The countdown is in seconds: 125 shows 02:05. At 0 or below, the gift animation
                // plays with the claim label.
                if (countdown > 0)
                {
                    PlayIdel();
                    text_countdown.text = string.Format("{0:D2}:{1:D2}", countdown / 60, countdown % 60);
                }
                else
                {
                    PlayGift();
                    text_countdown.text = "领取奖励";
                }
            }
            else
            {
                // Once today's claims are used up, the idle animation plays with the exhausted
                // label, whatever the timer says.
                PlayIdel();
                text_countdown.text = "次数耗尽";
            }

        }
    }

    void UpdateGift()
    {
        if (obj_gift != null)
        {
            // The gift appears only when all three ad flags are true and AwardADWaitTime has
            // reached 0 or below.
            if (SingletonMono<GameADManager>.instance.IncentiveAd && SingletonMono<GameADManager>.instance.IncludeAD && SingletonMono<GameADManager>.instance.awardtype_shop)
                obj_gift.SetActive(SingletonMono<GameADManager>.instance.AwardADWaitTime <= 0);
            else
                obj_gift.SetActive(false);
        }
    }

    public void OnClickedGift()
    {
        if (!SingletonMono<ConfigControl>.instance.CanGetBall())
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert,"本日免费赠送次数已用尽，请明天再来哦~");
        }
        else
        {
            int countdown = SingletonMono<ConfigControl>.instance.GetNeedTime();
            if (countdown > 0)
            {
                SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert, "时间还没到哦，请等会儿再来哦~");
            }
            else
            {
                // Only after both checks pass is the ball granted, and the animation returns to
                // idle.
                SingletonMono<ConfigControl>.instance.GetDayGift();
                PlayIdel();
            }
        }
    }

    void PlayGift()
    {
        if (animator_gift != null)
        {
            animator_gift.Play("gift");
        }
    }
    void PlayIdel()
    {
        if (animator_gift != null)
        {
            animator_gift.Play("gift_idle");
        }
    }

}
