/*
 * Forwards pointer presses and releases on this UI element to MainMenuScript, tagged with this
 * button's type. With doMouseEnterExit set, entering the element counts as a press and leaving it
 * counts as a release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuButtonScript : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler {

    public MainMenuButtonTypes buttonType;
    MainMenuScript mainMenu;

	public bool doMouseEnterExit;

	public void Start()
	{
        // The menu is looked up once here; if none exists yet, pointer events are ignored.
        mainMenu = MainMenuScript.instance;
	}

	public void OnPointerUp(PointerEventData data)
	{
		if (mainMenu != null)
		{
            mainMenu.SetControlUp(buttonType);
        }
	}

	public void OnPointerDown(PointerEventData data)
	{
		if (mainMenu != null)
		{
            mainMenu.SetControlDown(buttonType);
        }
	}

	public void OnPointerEnter(PointerEventData data)
	{
		if (doMouseEnterExit)
		{
			OnPointerDown (data);
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		if (doMouseEnterExit)
		{
			OnPointerUp (data);
		}
	}

}
