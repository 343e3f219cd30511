/*
 * A singleton log view that appends lines to the Text inside a scroll view, shows or hides that
 * view, and forwards Restart to the script manager's reset-and-reload.
 */
using Core.Utilities;
using ZALVETIX.Common.GameObjects;
using ZALVETIX.Common.Scripting;
using UnityEngine;
using UnityEngine.UI;

public class DesktopLog : Core.Utilities.Singleton<DesktopLog>
{
	public ScrollRect log;
	Text text;

	protected override void Awake()
	{
		base.Awake();
		// Passing true includes inactive children, so the Text is found even while the log is
		// hidden.
		text = log.GetComponentInChildren<Text>(true);
	}

	public void Log(object obj)
	{
		text.text += obj.ToString() + "\n";
	}

	public void Restart()
	{
		ZALVETIX.Common.GameObjects.Singleton<ScriptManager>.Instance.ResetDataAndReloadApp();
	}

	public void Toggle()
	{
		if(log.gameObject.activeSelf)
		{
			log.gameObject.SetActive(false);
		}
		else
		{
			log.gameObject.SetActive(true);
		}
	}
}
