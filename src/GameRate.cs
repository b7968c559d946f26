/*
 * Opens the app's store page through InlandSdkTools when the rate button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRate : MonoBehaviour {

	public void OnClicked()
    {
        openAPPinMarket(Application.identifier);
    }

    void openAPPinMarket(string appid)
    {
        InlandSdkTools.instance.GotoMarket();
    }
}
