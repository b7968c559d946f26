/*
 * Provides a banner-close click handler whose body is empty, so clicking it changes nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameNoAds : MonoBehaviour
{
    public void OnClickedCloseBanner()
    {

    }
}
