/*
 * A singleton holding a mix, debug info and the game scene name, which Awake defaults to
 * "Game_Desktop"; Start keeps it alive across scene loads.
 */
using Assets._Project.Scripts.Common.SceneControllers;
using Assets._Project.Scripts.Common.Scripting.Loader;
using Core.Utilities;
using UnityEngine;

public class PersistentSettings : Singleton<PersistentSettings>
{
    public Mix Mix { get; set; }

	public DebugInfo DebugInfo { get; set; }

	public string GameSceneName { get; set; }

	protected override void Awake()
	{
		base.Awake();

		GameSceneName = "Game_Desktop";
	}

	// Start is called before the first frame update
	void Start()
    {
		DontDestroyOnLoad(this.gameObject);
    }
}
