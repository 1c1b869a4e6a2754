using UnityEngine;


[RequireComponent (typeof(BoxCollider2D))]
public class LeverScript : MonoBehaviour {

	public Transform door;
	Animator anim; 
	bool _switchActive;

	//should be lever control
	int activeHash = Animator.StringToHash("active");

	//event al mouse switchLever(bool)
	public delegate void EventHandler(bool active);
	/// <summary>
	/// This fires once, always with true, when the lever first switches.
	/// </summary>
	public event EventHandler SwitchLever;

	// Use this for initialization
	void Start () {
		
		anim = GetComponent<Animator>();

		//adjust tag for make raycaster work with box collider
		gameObject.tag = "Through";

		//set key to false
		_switchActive = false;

		// A missing door is reported only in debug mode.
		if(MainScript.instance.DEBUGMODE && door == null)
		{
			Debug.LogError("no Door for lever specified");		
		}		
	}

	public void SwitchActive()
	{
		// The switch is one-way. Once active, later calls do nothing.
		if(!_switchActive){	
			//animate switch
			_switchActive = true;
			anim.SetBool(activeHash, _switchActive);
			
			if (SwitchLever!=null)
			{
				SwitchLever(_switchActive);
			}
		}
	}
	

}//CLass
