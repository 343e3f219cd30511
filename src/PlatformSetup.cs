/*
 * An asset that pairs the start-menu and game-menu objects and can be created from the Platform
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlatformSetup.asset", menuName = "Platform/PlatformSetup", order = 1)]
public class PlatformSetup : ScriptableObject
{
	public GameObject StartMenu;
	public GameObject GameMenu;
}
