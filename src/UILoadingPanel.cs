/*
 * Loading overlay that closes itself after 30 seconds, or after a delay given as the first open
 * argument. Closing cancels the pending auto-close so it cannot fire later.
 */
using UnityEngine;


public class UILoadingPanel : BasePanel {
	float closetime = 30;

	private void Start()
	{
		Canvas canvas = GetComponent<Canvas>();
        canvas.overrideSorting = true;
	}
	
	/// <summary>
	/// 打开面板调用
	/// </summary>
	/// <param name="obj"></param>
	public override void OnOpenPanel(params object[] obj)
	{
		base.OnOpenPanel(obj);
		float time = closetime;
		if (obj != null && obj.Length > 0)
		{
			// If parsing fails, TryParse sets time to 0, so the panel closes almost at once
			// instead of after 30 seconds.
			float.TryParse(obj[0].ToString(), out time);
		}
		Invoke("ClosePanel", time);
	}
	/// <summary>
	/// 关闭面板调用
	/// </summary>
	public override void  OnClosePanel(params object[] obj)
	{
		base.OnClosePanel(obj);
		CancelInvoke("ClosePanel");
	}
}
