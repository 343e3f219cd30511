/*
 * Exposes whether the pointer is over this object, kept current by the event system's enter and
 * exit callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IsMouseOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public bool isOver;

	public void OnPointerEnter(PointerEventData eventData)
	{
		isOver = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		isOver = false;
	}
}
