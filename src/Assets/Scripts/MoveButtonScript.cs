/*
 * Slides a button's RectTransform between a visible and a hidden anchored position with DOTween,
 * independent of Time.timeScale, and sends its clicks to LevelHudScript as this button's type. The
 * display field is set to the target state as soon as a tween starts. Show therefore acts only
 * when hidden and Hide only when visible, so repeated calls from the HUD's polling do nothing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MoveButtonScript : MonoBehaviour
{
	public Vector3 visiblePosition;
	public Vector3 hiddenPosition;
	public float time = 1f;

	Vector3 currentPosition;
	RectTransform myTransform;
	public ButtonTypes buttonType;

	public enum Display{visible, moving, hidden}
	public Display display;

	void Awake()
	{
		myTransform = GetComponent<RectTransform>();
		// The initial display value sets the starting position; any value other than hidden starts
		// the button visible.
		myTransform.anchoredPosition = display == Display.hidden ? hiddenPosition : visiblePosition;
	}

	void Start()
	{
		if (GetComponent<Button>() != null)
		{
			// Only objects with a Button component get click routing.
			GetComponent<Button>().onClick.AddListener(OnBtnClick);
		}
	}

	void OnBtnClick()
	{
		LevelHudScript.instance.SetControlUp(buttonType);
	}

	public void Show(float delay)
	{
		if (display != Display.moving && display == Display.hidden)
		{
			display = Display.visible;
			panelPosition = hiddenPosition;
			DOTween.To(()=> panelPosition, x => panelPosition = x, visiblePosition, time).SetUpdate(true).SetDelay(delay);
		}
	}

	public void Hide(float delay)
	{
		if (display != Display.moving && display == Display.visible)
		{
			display = Display.hidden;
			panelPosition = visiblePosition;
			DOTween.To(()=> panelPosition, x => panelPosition = x, hiddenPosition, time).SetUpdate(true).SetDelay(delay);
		}
	}

	Vector3 panelPosition
	{
		get{return currentPosition;}
		set{currentPosition = value;myTransform.anchoredPosition = currentPosition;}
	}
}
